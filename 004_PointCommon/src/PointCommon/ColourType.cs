/*
 * Three colours with implicit values: Orange 0, Blue 1, Green 2.
 */
namespace PointCommon
{
    public enum ColourType
    {
        Orange,
        Blue,
        Green
    }
}
