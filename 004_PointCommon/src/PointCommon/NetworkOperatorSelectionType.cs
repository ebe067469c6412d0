namespace PointCommon
{
    /// <summary>
    /// The explicit values are 0 and 1, so an unset field reads as FromList.
    /// </summary>
    public enum NetworkOperatorSelectionType
    {
        FromList = 0,
        Custom = 1,

        // Other names the callers use for the members above.
        List = FromList,

        // Members the callers name that have no counterpart above.
        Automatic = 2
    }
}
