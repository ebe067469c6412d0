namespace PointCommon
{
    using Localization;

    /// <summary>
    /// The explicit values 0 to 2 follow declaration order, so a new kind should take 3.
    /// </summary>
    public enum ModemType
    {
        [LocalizableDescription("TwoG", typeof(StringResources))]
        TwoG = 0,

        [LocalizableDescription("ThreeG", typeof(StringResources))]
        ThreeG = 1,

        [LocalizableDescription("IoT", typeof(StringResources))]
        IoT = 2,

        // Other names the callers use for the members above.
        Gsm = TwoG,
        NBIoT = IoT,

        // Members the callers name that have no counterpart above.
        None = 3,
        none,
        Unknown,
        UndialableOrange,
        Iridium_9523,
        Mercury,
        MobileModem,
        PCModem,
        Quectelm95,
        Telit
    }
}
