/*
 * Binds the generic I/O configuration to the Orange allocation rules.
 */
namespace PointCommon
{
  public class IoConfigurationOrange : PointCommon.IoConfiguration
  {
    public IoConfigurationOrange()
      : base(new AllPossibleIoConfigOrange())
    {
    }
  }
}
