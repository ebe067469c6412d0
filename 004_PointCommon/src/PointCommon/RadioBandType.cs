namespace PointCommon
{
    using Localization;

    /// <summary>
    /// The explicit values are 17 and 12, not 0 and 1, so neither is the default.
    /// </summary>
    public enum RadioBandType
    {
        [LocalizableDescription("Americas", typeof(StringResources))]
        Americas = 17,

        [LocalizableDescription("RestOfWorld", typeof(StringResources))]
        RestOfWorld = 12,

        // Other names the callers use for the members above.
        Gsm900 = RestOfWorld
    }
}
