/*
 * Binds the generic I/O configuration to the Blue allocation rules.
 */
namespace PointCommon
{
  public class IoConfigurationBlue : PointCommon.IoConfiguration
  {
    public IoConfigurationBlue()
      : base(new AllPossibleIoConfigBlue())
    {
    }
  }
}
