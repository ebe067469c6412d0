namespace PointCommon
{
    using Localization;

    /// <summary>
    /// This is the subset of DataFormatType without floating-point or SIEMENS entries; its values
    /// must stay equal to the matching DataFormatType members.
    /// </summary>
    public enum DataFormatTypeNoFloat
    {
        [LocalizableDescription("INT16", typeof(StringResources))]
        INT16 = 0x1,

        [LocalizableDescription("INT32", typeof(StringResources))]
        INT32 = 0x2,

        [LocalizableDescription("INT64", typeof(StringResources))]
        INT64 = 0x3,

        // Other names the callers use for the members above.
        ThirtyTwoBitInteger = INT32
    }
}
