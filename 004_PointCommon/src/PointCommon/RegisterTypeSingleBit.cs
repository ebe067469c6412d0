namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Numbering starts at 1, and the values 1 and 2 are not interchangeable with
    /// RegisterTypeSixteenBit.
    /// </summary>
    public enum RegisterTypeSingleBit
    {
        [LocalizableDescription("Coil", typeof(StringResources))]
        Coil = 1,

        [LocalizableDescription("DiscreteInput", typeof(StringResources))]
        DiscreteInput = 2,

        // Members the callers name that have no counterpart above.
        UnSet = 0
    }
}
