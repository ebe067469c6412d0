namespace PointCommon
{
    using Localization;

    /// <summary>
    /// Numbering starts at 1, so zero is not a valid protocol.
    /// </summary>
    public enum MediaProtocolType
    {
        [LocalizableDescription("TCP", typeof(StringResources))]
        TCP = 1,

        [LocalizableDescription("UDP", typeof(StringResources))]
        UDP = 2,

        // Members the callers name that have no counterpart above.
        TWENTYFIVE_POINT_Point = 3
    }
}
