/*
 * Builds an IoConfiguration over a new AllPossibleIoConfigGreen.
 */
namespace PointCommon
{
    public class IoConfigurationGreen : IoConfiguration
    {
        public IoConfigurationGreen() :
            base(new AllPossibleIoConfigGreen())
        {
        }
    }
}
