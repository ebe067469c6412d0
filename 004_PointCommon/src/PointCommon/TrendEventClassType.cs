namespace PointCommon
{
    using Localization;

    /// <summary>
    /// This has no zero or None member, unlike EventClassType; its 1, 2 and 4 match that type's
    /// bits.
    /// </summary>
    public enum TrendEventClassType
    {
        [LocalizableDescription("One", typeof(StringResources))]
        One = 1, // As in flags bit mask

        [LocalizableDescription("Two", typeof(StringResources))]
        Two = 2, // As in flags bit mask

        [LocalizableDescription("Three", typeof(StringResources))]
        Three = 4 // As in flags bit mask
    }
}
