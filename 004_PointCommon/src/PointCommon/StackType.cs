/*
 * Lists protocol stacks. The described members are numbered implicitly from Any = 0 through FTP =
 * 5. Alias names then reuse those values, and undescribed members are numbered on from Unknown =
 * 6.
 */
namespace PointCommon
{
    using Localization;

    public enum StackType
    {
        [LocalizableDescription("Any", typeof(StringResources))]
        Any = 0,

        [LocalizableDescription("Medina", typeof(StringResources))]
        Medina,

        [LocalizableDescription("DNP3", typeof(StringResources))]
        DNP3,

        [LocalizableDescription("Standalone", typeof(StringResources))]
        Standalone,

        [LocalizableDescription("WITS", typeof(StringResources))]
        WITS,

        [LocalizableDescription("FTP", typeof(StringResources))]
        FTP,

        // Other names the callers use for the members above.
        Wits = WITS,
        DNP = DNP3,
        Dnp3Enabled = DNP3,
        MedinaEnabled = Medina,
        RtuStackMedina = Medina,
        WitsEnabled = WITS,
        FileTransferEnabled = FTP,
        StandaloneData = Standalone,
        RtuStackTrends = Standalone,
        /// <summary>
        /// This alias refers forward to RtuModbus, which C# allows within an enum. It takes that
        /// member's implicit value, 22.
        /// </summary>
        ModbusRtu = RtuModbus,

        // Members the callers name that have no counterpart above.
        Unknown = 6,
        Urp,
        Datac,
        Mds,
        JustBalance,
        Local,
        Client,
        Class,
        Protocol,
        Micro,
        ReducedMicro,
        MicroForContinuity,
        Outstation,
        Replay,
        NonSecure,
        Primary,
        /// <summary>
        /// This member's value is 22, counted on from Unknown = 6. Inserting an earlier member
        /// changes it and the ModbusRtu alias together.
        /// </summary>
        RtuModbus,
        AsciiModbus,
        TcpServerModbus,
        PointHcB,
        Shadow,
        Pinpoint,
        UndialablePinpoint,
        UndialableOrange,
        Espp,
        EsppEthernet,
        Modbus,
        Serial,
        ProfibusEnabled,
        ReedSwitch,
        P2,
        i01
    }
}
