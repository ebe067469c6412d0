namespace PointCommon
{
    /// <summary>
    /// The explicit values are 0 and 1, so an unset field reads as FromList.
    /// </summary>
    public enum NetworkOperatorSelectionType
    {
        FromList = 0,
        Custom = 1
    }
}
