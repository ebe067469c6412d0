namespace Medina
{
    /// <summary>
    /// The state of an alert
    /// </summary>
    public enum AlertState
    {
        /// <value>not in alarm</value>
        Normal,
        /// <value>rate of change return to normal</value>
        RocOk,
        /// <value>rate of change negative</value>
        RocNeg,
        /// <value>rate of change positive</value>
        RocPos,
        /// <value>analogue alarm level LoLo</value>
        AiLoLo,
        /// <value>analogue alarm level Lo</value>
        AiLo,
        /// <value>analogue alarm level Hi</value>
        AiHi,
        /// <value>analogue alarm level HiHi</value>
        AiHiHi,
        /// <value>digital alarm state</value>
        DiSet,
        /// <value>digital alarm alarm state</value>
        DiAlarm,
        /// <value>special alarm reset event</value>
        SpecialReset,
        /// <value>special alarm lost event</value>
        SpecialLost,
        /// <value>special alarm day change event</value>
        SpecialDayChange,
        /// <value>special alarm pstn fail event</value>
        SpecialPstnFail,
    }

    /// <summary>
    /// Alert
    /// </summary>
    public enum AlertType
    {
        /// <value>General Alert Types</value>
        NoFurtherEntries,
        /// <value>general Alert Types</value>	
        TimeMarker,
        /// <value>general Alert Types</value>	
        RealDigital,
        /// <value>general Alert Types</value>	
        RealAnalogue,
        /// <value>general Alert Types</value>	
        SequenceDigital,
        /// <value>general Alert Types</value>	
        SequenceAnalogue,
        /// <value>general Alert Types</value>	
        DerivedDigital,
        /// <value>general Alert Types</value>	
        Special,
    }

    /// <summary>
    /// Enumeration of Medina Analogue data widths
    /// </summary>
    public enum AnaloguePointWidth
    {
        /// <value>13 bit signed</value>
        SignedThirteen,
        /// <value>14 bit signed</value>
        SignedFourteen,
        /// <value>16 bit signed</value>
        SignedSixteen,
        /// <value>16 bit unsigned</value>
        UnsignedSixteen,
        /// <value>32 bit signed</value>
        SignedThirtyTwo,
        /// <value>64 bit signed</value>
        SignedSixtyFour,
        /// <value>32 bit float</value>
        FloatThirtyTwo,
        /// <value>64 bit float</value>
        FloatSixtyFour,
        /// <value>raw value</value>
        Raw,
        /// <value>a width that may still switch to 64 bit float (AnaloguePoint.Float)</value>
        Either,
        /// <value>no width required: a CVs read accepts either analogue format</value>
        undefined,
        // Other names the callers use for the widths above
        /// <value>the packed analogue without the double width marker</value>
        oneByte = SignedThirteen,
        NARROW = SignedThirteen,
        /// <value>the plain 16 bit analogue, sent after the double width marker</value>
        twoByte = UnsignedSixteen,
        Pointwidth16Bit = UnsignedSixteen,
        _16Bit = UnsignedSixteen,
        Word = UnsignedSixteen,
        Bit16 = UnsignedSixteen,
        Sixteen = SignedSixteen,
        ThirtyTwo = SignedThirtyTwo,
        _thirtyTwoBit = SignedThirtyTwo,
        SixtyFour = SignedSixtyFour,
    }

    /// <summary>
    /// Values of an analog point state
    /// </summary>
    public enum AnalogueState
    {
        /// <value>normal</value>
        Normal,
        /// <value>analog is in the underrange value</value>
        Underrange,
        /// <value>analog is in LoLo state</value>
        LoLo,
        /// <value>analog is in Lo state</value>
        Lo,
        /// <value>analog is in Hi state</value>
        Hi,
        /// <value>analog is in HiHi state</value>
        HiHi,
        /// <value>analog is in the overrange state</value>
        Overrange,
    }

    /// <summary>
    /// Enum for Medina hex counter values as arrive from a sub.
    /// </summary>
    public enum CounterFormatType
    {
        /// <value>sixteen bit</value>
        SixteenBit,
        /// <value>thirty one bit</value>
        ThirtyOneBit,
        /// <value>sixty four bit</value>
        SixtyFourBit,
        /// <value>twenty four bit</value>
        CounterFormat24Bit,
        /// <value>counters read as a snapshot by the counter poll</value>
        COUNTER_SNAPSHOT,
    }

    /// <summary>
    /// Returns from the protocol decoder, can hold error or success information.
    /// </summary>
    public enum DecodeReturnValue
    {
        /// <value>default for no received message currently</value>
        Waiting,
        /// <value>have a partial decode but still waiting more payload</value>
        Receiving,
        /// <value>have a message that is complete and valid</value>
        Message,
        /// <value>start scanning again</value>
        BadData,
        /// <value>no data to decode or a frame was given up</value>
        Timeout,
        // Names LowLevel.DecodeData uses for the values above
        Continue = Waiting,
        SOD = Message,
        Data = BadData,
    }

    /// <summary>
    /// Enum for SendCmdDataPurge
    /// </summary>
    public enum FilePurgeType
    {
        /// <value>purge everything</value>
        E_PURGE_ALL,
        /// <value>purge only DNP3 files</value>
        E_PURGE_DNP3,
        /// <value>purge only general files</value>
        E_PURGE_GENERAL,
        /// <value>purge only Medina files</value>
        E_PURGE_MEDINA,
        /// <value>purge only modem files</value>
        E_PURGE_MODEM,
        /// <value>purge only system files</value>
        E_PURGE_SYSTEM,
    }

    /// <summary>
    /// FTS reply status
    /// </summary>
    public enum FileStatus
    {
        /// <value>read only</value>
        ReadOnly = 'R',
        /// <value>fail</value>
        FileAlreadyPresent = 'E',
        /// <value>fail</value>
        FileNotPresent = 'N',
        /// <value>success</value>
        Success = 'S',
        /// <value>fail</value>
        FileAlreadyOpen = 'O'
    }

    /// <summary>
    /// Enumeration of Harware types (see VersionMsg)
    /// </summary>
    public enum HardwareType
    {
        /// <value>this is not valid for compatability check</value>
        [global::Medina.LocalizableDescription("HardwareTypeUnset", typeof(global::Support.HardwareTypeResources))]
        Unset = 0,
        /// <value>mm2 hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM2", typeof(global::Support.HardwareTypeResources))]
        MM2 = 1,
        /// <value>mm3 hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3", typeof(global::Support.HardwareTypeResources))]
        MM3 = 2,
        /// <value>mm3dl hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3DL", typeof(global::Support.HardwareTypeResources))]
        MM3DL = 3,
        /// <value>mm3sl hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3SL", typeof(global::Support.HardwareTypeResources))]
        MM3SL = 4,
        /// <value>mm3x hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3X", typeof(global::Support.HardwareTypeResources))]
        MM3X = 5,
        /// <value>mm3d hw</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3D", typeof(global::Support.HardwareTypeResources))]
        MM3D = 6,
        /// <value>depricated</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM3Reserved", typeof(global::Support.HardwareTypeResources))]
        MM3Reserved = 7,
        /// <value>mm4</value>
        [global::Medina.LocalizableDescription("HardwareTypeMM4_MMIM_MM3P", typeof(global::Support.HardwareTypeResources))]
        MM4_MMIM_MM3P = 16,
        /// <value>point</value>
        [global::Medina.LocalizableDescription("HardwareTypePoint", typeof(global::Support.HardwareTypeResources))]
        Point = 17,
        /// <value>mm3p</value>
        [global::Medina.LocalizableDescription("HardwareTypeCompactMM3P", typeof(global::Support.HardwareTypeResources))]
        CompactMM3P = 18,
        /// <value>point orange hw</value>
        [global::Medina.LocalizableDescription("HardwareTypePointOrange", typeof(global::Support.HardwareTypeResources))]
        PointOrange = 19,
        /// <value>point blue hw</value>
        [global::Medina.LocalizableDescription("HardwareTypePointBlue", typeof(global::Support.HardwareTypeResources))]
        PointBlue = 20,
        /// <value>point green hw</value>
        [global::Medina.LocalizableDescription("HardwareTypePointGreen", typeof(global::Support.HardwareTypeResources))]
        PointGreen = 21,
        /// <value>point yellow hw</value>
        [global::Medina.LocalizableDescription("HardwareTypePointYellow", typeof(global::Support.HardwareTypeResources))]
        PointYellow = 32,
        // Hardware names RtuConfigInfo, the RTU variants and the session test for. No wire value
        // is known for them, so they take the free values after PointYellow.
        RTU100,
        RTU210,
        RTU300,
        RTU300_V2,
        RTU350,
        RTU400,
        RTU401,
        RTU402,
        RTU403,
        RTU404,
        RTU405,
        RTU406,
        RTU407,
        RTU408,
        RTU410,
        RTU500,
        RTU_MAX,
        CONTROLLER,
        TLC,
        DATALOGGER_250_METER,
        NODE,
        NODE_UNRECOGNIZED,
        NODE_H100,
        NODE_H200,
        NODE_H300,
        PointPlus,
        DuraTeleMedina,
        Standalone_M,
        Standalone_S,
        NAPCOM_M,
        Rtu520FDL,
        Rtu520FDLv2,
        Rtu520FDLv3,
        /// <value>this is not valid for compatability check</value>
        [global::Medina.LocalizableDescription("HardwareTypeReserved", typeof(global::Support.HardwareTypeResources))]
        Reserved = 255,
        // Other names the callers use for the types above
        None = Unset,
        UNKNOWN = Unset,
        mmim = MM4_MMIM_MM3P,
        MmimRack = MM4_MMIM_MM3P,
        Orange3g = PointOrange,
        Blue3g = PointBlue,
        Blue3gRtu = PointBlue,
        Green3g = PointGreen,
        Yellow = PointYellow,
    }

    /// <summary>
    /// Base interface to every element that can post an event doing pass through point scaling
    /// </summary>
    public interface IPointScaling
    {
        /// <summary>
        /// value scaled as defined by its point config (slope etc)
        /// </summary>
        /// <param name="value">value to scale</param>
        /// <returns>the scaled value as a string</returns>
        string GetScaledValueString(long value);
        /// <summary>
        /// value scaled as defined by its point config (slope etc)
        /// </summary>
        /// <param name="value">value to scale</param>
        /// <returns>the scaled value as a string</returns>
        string GetScaledValueString(double value);
        /// <summary>
        /// value scaled as defined by its point config (slope etc)
        /// </summary>
        /// <param name="value">value to scale</param>
        /// <returns>the scaled value as a string</returns>
        string GetScaledValueString(float value);
        /// <summary>
        /// lowest raw value of the scaling
        /// </summary>
        int LowerRawScaling { get; }
        /// <summary>
        /// highest raw value of the scaling
        /// </summary>
        int UpperRawScaling { get; }
    }

    /// <summary>
    /// Base IRtuConnection class. can be used to pair application with protocol transport.
    /// </summary>
    public interface IRtuConnection {
        /// <returns>true open, false closed</returns>
        bool IsConnectionOpen();
        /// <summary>
        /// send bytes out the connection path
        /// </summary>
        /// <param name="data">payload</param>
        /// <returns>(in base) (0) success, (&lt; 0) failure</returns>
        int SendData(byte[] data);
        /// <summary>
        /// closes the connection
        /// </summary>
        void CloseConnection();
        /// <summary>
        /// event for when the connection closes
        /// </summary>
        event global::System.EventHandler ConnectionClosed;
        /// <summary>
        /// event when we received data from the sending port.
        /// </summary>
        event global::System.EventHandler<ReceivedDataEventArgs> ReceivedData;
    }

    /// <summary>
    /// Selector for point Limits when making calculations
    /// </summary>
    public enum LimitFormat
    {
        /// <value>Limits are signed (default)</value>
        LIMIT_INTEGER,
        /// <value>Limits are floats</value>
        LIMIT_FLOAT,
        // Names LimitDefinition uses
        format_int32 = LIMIT_INTEGER,
        format_float = LIMIT_FLOAT,
    }

    /// <summary>
    /// Index for look up in the Limits Array
    /// </summary>
    public enum LimitIndex
    {
        /// <value>analog over range</value>
        OR = 0,
        /// <value>analog hihi</value>
        HH = 1,
        /// <value>analog hi</value>
        H = 2,
        /// <value>analog lo</value>
        L = 3,
        /// <value>analog lolo</value>
        LL = 4,
        /// <value>analog under range</value>
        UR = 5,
        /// <value>number of limits in the enum.</value>
        NUM_LIMITS = 6,
    }

    /// <summary>
    /// Medina Agent type, of the 2 here one is the master and the subordinate.
    /// </summary>
    public enum MedinaAgentType
    {
        /// <value>Not a master or subordinate agent.</value>
        None,
        /// <value>slave</value>
        Slave,
        /// <value>master</value>
        Master,
        // Name the program uses: it is the master of the RTU it polls
        Console = Master,
    }

    /// <summary>
    /// enum message direction, Poll, Response, Either, Unknown
    /// </summary>
    public enum MessageDirection
    {
        /// <value>requests from the MTU to RTU</value>
        Poll,
        /// <value>replies from the RTU to MTU</value>
        Response,
        /// <value>message can be either poll or response</value>
        Either,
        /// <value>unknown direction of the message</value>
        Unknown,
    }

    /// <summary>
    /// state Of subordinate
    /// </summary>
    public enum OperationalState
    {
        /// <value>Open communications with no poll data</value>
        Request,
        /// <value>Open communications with margin bits etc.</value>
        Configured,
        /// <value>Supend communications with power Lost</value>
        Suspend,
        /// <value>not configured</value>
        Unconfigured,
        /// <value>Resume communications from suspend state</value>
        Wake,
        /// <value>Battery has recovered above operating threshold</value>
        BatteryRecovery,
        /// <value>Peripheral hardware failure</value>
        HardwareFailure,
        /// <value>new firmware loaded, not yet commissioned</value>
        AfterFirmwareUpgrade,
        // Names the program and the session use
        Sleeping = Suspend,
        Running = Wake,
        InService = Configured,
        Logging = Configured,
        DormantAwaitingCommissioning = Unconfigured,
    }

    /// <summary>
    /// IO direction of the selected point, makes sense for points external to station
    /// </summary>
    public enum PointDirection
    {
        /// <value>Input</value>
        Input,
        /// <value>Output</value>
        Output,
        /// <value>no direction assigned</value>
        NotSpecified,
        /// <value>derived point</value>
        Derived,
        /// <value>copy of a derived point</value>
        DerivedCopy,
        // Other names the callers use for the directions above
        unassigned = NotSpecified,
        Monitor = Input,
        Read = Input,
        Down = Input,
        Command = Output,
        ReadWrite = Output,
    }

    /// <summary>
    /// nature of a point, either Internal, External, Modbus, or Derived
    /// </summary>
    public enum PointNature
    {
        /// <value>Internal variables</value>
        Internal,
        /// <value>External Physical points</value>
        External,
        /// <value>points that are sourced via modbus</value>
        Modbus,
        /// <value>points that are sourced from config</value>
        Derived,
        /// <value>point of no particular nature</value>
        General,
        /// <value>current value point</value>
        Current,
        /// <value>alarm point</value>
        Alarm,
        // Other names the callers use for the natures above
        NA = General,
        Undefined = General,
        // PointConfiguration makes the Modbus point classes from points of this nature
        Accumulated = Modbus,
        // Names the monitor window matches against the configuration's natures: a Status
        // analogue against a Modbus input, an Analogue against a physical analogue, and a
        // Calculation against the configured kinds of a derived point
        Status = Modbus,
        Analogue = External,
        Calculation = Derived,
    }

    /// <summary>
    /// type of point, either analogue, digital, doubledigital, pulsecounter, or string
    /// </summary>
    public enum PointType
    {
        /// <value>Analogue point</value>
        Analogue,
        /// <value>Digital point</value>
        Digital,
        /// <value>doubleDigital point</value>
        DoubleDigital,
        /// <value>pulsecounter point</value>
        PulseCounter,
        /// <value>string point</value>
        String,
        // Other names the callers use for the types above
        pointtypeANALOGUE = Analogue,
        pointtypeDIGITAL = Digital,
        pointtypePULSECOUNTER = PulseCounter,
        pointtypeSTRING = String,
        Input = Analogue,
    }

    /// <summary>
    /// send state of the sim msgs from here or to the modem
    /// </summary>
    public enum SendState
    {
        /// <value>not sent</value>
        unsent,
        /// <value>sending now</value>
        sending,
        /// <value>already sent</value>
        sent,
    }

    /// <summary>
    /// Enumeration of our software types
    /// </summary>
    public enum SoftwareType
    {
        /// <value>This is not valid for compatability check</value>
        [global::Medina.LocalizableDescription("SoftwareTypeUnset", typeof(global::Support.HardwareTypeResources))]
        Unset = 0,
        /// <value>A download program sent before system software is downloaded</value>
        [global::Medina.LocalizableDescription("SoftwareTypeBootstrap", typeof(global::Support.HardwareTypeResources))]
        Bootstrap = 1,
        /// <value>HW type independent software (depricated)</value>
        [global::Medina.LocalizableDescription("SoftwareTypeReservedHWTypeIndependent", typeof(global::Support.HardwareTypeResources))]
        ReservedHWTypeIndependent = 2,
        /// <value>Initial routines after bootstrap and before md3</value>
        [global::Medina.LocalizableDescription("SoftwareTypeInitialSystem", typeof(global::Support.HardwareTypeResources))]
        InitialSystem = 3,
        /// <value>(Depricated) Low speed outstation program box</value>
        [global::Medina.LocalizableDescription("SoftwareTypeHubOutstation", typeof(global::Support.HardwareTypeResources))]
        HubOutstation = 4,
        /// <value>(Depricated) Calculation Module Software filename is CVxxHWyy.HEX</value>
        [global::Medina.LocalizableDescription("SoftwareTypeCV", typeof(global::Support.HardwareTypeResources))]
        CV = 5,
        /// <value>Main system software filename is SSxxHWyy.HEX</value>
        [global::Medina.LocalizableDescription("SoftwareTypeMainSystem", typeof(global::Support.HardwareTypeResources))]
        MainSystem = 6,
        /// <value>(Depricated) Satellite unit software HWxxRSUyy.hex/filename is XXRSU??</value>
        [global::Medina.LocalizableDescription("SoftwareTypeRemoteSatelliteUnit", typeof(global::Support.HardwareTypeResources))]
        RemoteSatelliteUnit = 7,
        /// <value>(Depricated) Drone Extender software HWxxAW1LL.hex where xx = hardware type LL is 2 letter language code</value>
        [global::Medina.LocalizableDescription("SoftwareTypeAW1", typeof(global::Support.HardwareTypeResources))]
        AW1 = 8,
        /// <value>do not accept a file of this type</value>
        [global::Medina.LocalizableDescription("SoftwareTypeIllegal", typeof(global::Support.HardwareTypeResources))]
        Illegal = 9,
        // Software names RtuConfigInfo and the session test for. No wire value is known for them.
        REMOTE,
        REPEATER,
        STUB,
        OMNI,
        NODE,
        Medina,
        // Other names the callers use for the types above: an RTU variant runs its main system
        None = Unset,
        UNKNOWN = Unset,
        Orange3g = MainSystem,
        OrangeIoT = MainSystem,
        Green3g = MainSystem,
        ColourRtu = MainSystem,
        MMIM_SW = MainSystem,
    }

    /// <summary>
    /// Compact trend point types
    /// </summary>
    public enum TrendPointType
    {
        /// <value>error type</value>
        Error = 0, 
        /// <value>digital input type &apos;1&apos;</value>
        DigitalInput = '1', 
        /// <value>analogue input type &apos;2&apos;</value>
        AnalogueInput = '2', 
        /// <value>pulse input type &apos;3&apos;</value>
        PulseInput = '3',
        // Other names the callers use for the types above
        Unsupported = Error,
        Unknown = Error,
        Digital = DigitalInput,
        BinaryInput = DigitalInput,
        Analogue = AnalogueInput,
        PulseCounter = PulseInput,
        Counter = PulseInput,
    }

    /// <summary>
    /// The statistic type to be calculated by the function CompressTrendDataFromTrendRecord
    /// </summary>
    public enum TrendStatisticType
    {
        /// <value>current value</value>
        CurrentValue = 'A',
        /// <value>average of values seen.</value>
        Average = 'B',
        /// <value>maximum of values seen.</value>
        Maximum = 'C',
        /// <value>minimum of values seen.</value>
        Minimum = 'D',
        /// <value>sum of values seen.</value>
        Sum,
        /// <value>3G signal strength looked up from the value seen.</value>
        SignalStrengthLookupThreeG,
        /// <value>no statistic.</value>
        NoType = 0,
        // Other names the callers use for the statistics above
        Sample = CurrentValue,
        Avg = Average,
        Max = Maximum,
        Min = Minimum,
        Off = NoType,
    }

    /// <summary>
    /// Compact trend point widths
    /// </summary>
    public enum TrendWidthType : byte
    {
        /// <value>16 bit trend width type</value>
        Sixteen = 0,
        /// <value>32 bit trend width type</value>
        ThirtyTwo = 1,
        /// <value>64 bit trend width type</value>
        SixtyFour = 2,
        /// <value>unknown trend width, check the type and size passed-in.</value>
        Unknown = 99,
        /// <value>16 bit trend width, values chopped to 16 bits</value>
        Chop,
        // Other name the callers use for the width above
        Thirty2 = ThirtyTwo,
    }
}
