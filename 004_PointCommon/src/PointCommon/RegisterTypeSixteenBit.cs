namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Numbering starts at 3, continuing after RegisterTypeSingleBit's 1 and 2.
    /// </summary>
    public enum RegisterTypeSixteenBit
    {
        [LocalizableDescription("HoldingRegister", typeof(StringResources))]
        HoldingRegister = 3,

        [LocalizableDescription("InputRegister", typeof(StringResources))]
        InputRegister = 4,

        // Members the callers name that have no counterpart above.
        UnSet = 0
    }
}
