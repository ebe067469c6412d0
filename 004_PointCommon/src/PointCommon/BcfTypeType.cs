namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Numbering starts at 1, so a default or zero value matches no named member.
    /// </summary>
    public enum BcfTypeType
    {
        [LocalizableDescription("Normal", typeof(StringResources))]
        Normal = 1,

        [LocalizableDescription("CommsConfigured", typeof(StringResources))]
        CommsConfigured = 2,

        [LocalizableDescription("Template", typeof(StringResources))]
        Template = 3,

        // Other names the callers use for the members above.
        Standard = Normal
    }
}
