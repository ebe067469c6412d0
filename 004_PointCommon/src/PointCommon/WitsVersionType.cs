namespace PointCommon
{
    using Localization;

    /// <summary>
    /// This should be a copy of the main user manual instance object WitsVersionType.
    /// </summary>
    public enum WitsVersionType
    {
        /// <summary>
        /// Wits version 1.1. Identical to Witsfr1.
        /// </summary>
        [LocalizableDescription("WitsVersion11", typeof(StringResources))]
        WitsVersion11 = 0,

        // Other names the callers use for the members above.
        V2 = WitsVersion11,
        Wits1987 = WitsVersion11
    }
}
