/*
 * Lists two discard choices, with DiscardOldest implicitly 0 and so the default.
 */
namespace PointCommon
{
    public enum WitsLoggingDiscardModeType
    {
        DiscardOldest,
        DiscardNewest
    }
}
