namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Numbering starts at 1, with SIEMENS as 0x6; the values are kept in step with
    /// DataFormatTypeNoFloat so that values are shared between the two.
    /// </summary>
    public enum DataFormatType
    {
        [LocalizableDescription("INT16", typeof(StringResources))]
        INT16 = 0x1,

        [LocalizableDescription("INT32", typeof(StringResources))]
        INT32 = 0x2,

        [LocalizableDescription("INT64", typeof(StringResources))]
        INT64 = 0x3,

        [LocalizableDescription("FLOAT32", typeof(StringResources))]
        FLOAT32 = 0x4,

        [LocalizableDescription("FLOAT64", typeof(StringResources))]
        FLOAT64 = 0x5,

        [LocalizableDescription("Siemens", typeof(StringResources))]
        SIEMENS = 0x6
    }
}
