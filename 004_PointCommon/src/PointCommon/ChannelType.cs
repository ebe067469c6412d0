namespace PointCommon
{
    using Localization;

    /// <summary>
    /// To be regarded as 'storage form', will all be inside DB and given a name here
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Digital input type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDigitalInput", typeof(StringResources))]
        DigitalInput = 0,

        /// <summary>
        /// Analogue active volt.
        /// </summary>
        [LocalizableDescription("ChannelTypeActiveVoltage", typeof(StringResources))]
        ActiveVoltage = 1,

        /// <summary>
        /// Analogue active loop.
        /// </summary>
        [LocalizableDescription("ChannelTypeActiveLoop", typeof(StringResources))]
        ActiveLoop = 2,

        /// <summary>
        /// Analogue passive loop.
        /// </summary>
        [LocalizableDescription("ChannelTypePassiveLoop", typeof(StringResources))]
        PassiveLoop = 3,

        /// <summary>
        /// Analogue passive voltage.
        /// </summary>
        [LocalizableDescription("ChannelTypePassiveVoltage", typeof(StringResources))]
        PassiveVoltage = 4,

        /// <summary>
        /// Counter input type.
        /// </summary>
        [LocalizableDescription("ChannelTypeCounterInput", typeof(StringResources))]
        CounterInput = 5,

        /// <summary>
        /// Digital output port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDigitalOutput", typeof(StringResources))]
        DigitalOutput = 6,

        /// <summary>
        /// HART device enable port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeHART", typeof(StringResources))]
        HART = 7,

        /// <summary>
        /// UART serial data type.
        /// </summary>
        [LocalizableDescription("ChannelTypeUART", typeof(StringResources))]
        UART = 8,

        /// <summary>
        /// ModbusRS232 serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS232", typeof(StringResources))]
        ModbusRS232 = 9,

        /// <summary>
        /// ModbusRS485Full serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS485Full", typeof(StringResources))]
        ModbusRS485Full = 10,

        /// <summary>
        /// ModbusRS485Half serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS485Half", typeof(StringResources))]
        ModbusRS485Half = 11,

        /// <summary>
        /// Sdi12 port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeSdi12", typeof(StringResources))]
        Sdi12 = 12,

        /// <summary>
        /// DorsaNix serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDorsaNix", typeof(StringResources))]
        DorsaNix = 13,

        /// <summary>
        /// PeldevexCT serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypePeldevexCT", typeof(StringResources))]
        PeldevexCT = 14,

        /// <summary>
        /// Mainstream serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeMainstream", typeof(StringResources))]
        Mainstream = 15,

        /// <summary>
        /// Sdi12Multidrop serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeSdi12Multidrop", typeof(StringResources))]
        Sdi12Multidrop = 16,

        // Other names the callers use for the storage types above.
        DI = DigitalInput,
        Digital = DigitalInput,
        DIGITAL_INPUT = DigitalInput,
        Delay = ActiveVoltage,
        Pulse = ActiveLoop,
        AI = ActiveLoop,
        ACTIVE_LOOP = ActiveLoop,
        Analog = PassiveLoop,
        Counter = PassiveVoltage,
        CI = CounterInput,
        Frequency = CounterInput,
        DO = DigitalOutput,
        DIGITAL_OUTPUT = DigitalOutput,
        Status = DigitalOutput,
        Alarm = HART,
        Modbus = ModbusRS232,
        SDI12 = Sdi12,
        SDI12Multidrop = Sdi12Multidrop,
        Di = DigitalInput,
        Pv = PassiveVoltage,
        PassiveAi = PassiveVoltage,
        InputPassiveVoltage = PassiveVoltage,
        Al = ActiveLoop,
        ActiveCi = ActiveLoop,
        OutputActiveCurrentLoop = ActiveLoop,
        Pl = PassiveLoop,
        PassiveCi = PassiveLoop,
        InputPassiveCurrentLoop = PassiveLoop,
        Av = ActiveVoltage,
        ActiveAi = ActiveVoltage,
        OutputActiveVoltage = ActiveVoltage,
        Ci = CounterInput,
        Peldevex = PeldevexCT,
        SerialRs232 = ModbusRS232,
        ModbusRs232 = ModbusRS232,
        SerialRs485FullDuplex = ModbusRS485Full,
        SerialRs485HalfDuplex = ModbusRS485Half,

        // Channel types that the callers name and that have no storage type above.
        AO = 17,
        CO,
        StopChannel,
        Macroview,
        Fast,
        AnalogueInput8Channel,
        AnalogueInput16Channel,
        AnalogueInput32Channel,
        AnalogueInputFloatChannel,
        AnalogueVoltagedB,
        AnalogueVoltageDc,
        AnalogueVoltageReturnLoss,
        AnalogueVoltageAc,
        DigitalSerialBufferLtgBits1In,
        DigitalSerialBufferLtgBits2In,
        DigitalSerialBufferLtgText1Out,
        DigitalSerialBufferLtgText2Out,
        DigitalSerialBufferLcs,
        DigitalSerialBufferRio,
        DigitalSerialBufferMsr1StatusIn,
        DigitalMultidropCLIM2Msr,
        DigitalMultidropBARO3MsrPressureChange3Hour,
        DigitalMultidropBARO3MsgCountPressureChange1Hour,
        UI,
        DI_UP,
        DI_PULSEUP,
        DI_PULSEDOWN,
        DI_PULSEDOWNRADIO,
        DI_RESET,
        DI_PULSEUP_ALARM,
        DI_PULSEUP_DIAGNOSTIC,
        DI_PULSEDOWN_FLOW,
        DI_PULSEDOWN_FLOW_REV,
        DI_PULSEUP_OVERFLOW,
        DI_ALARM,
        DI_STATUS,
        DI_DIAGNOSTIC,
        SDI12OnMSIO,
        SIP5MRIO,
        SIP5MSIO,
        SwitchedVoltage
    }
}
