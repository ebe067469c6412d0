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
        IoT = 2
    }
}
