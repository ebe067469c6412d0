namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Any is 0 and the rest are numbered by position, Medina 1 through FTP 5, so new stacks must
    /// be appended.
    /// </summary>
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
        FTP
    }
}
