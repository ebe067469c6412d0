/*
 * Point configuration for the Orange variant, pairing IoConfigurationOrange with a hardware type
 * read from embedded data.
 */
namespace PointCommon
{
  using Localization;
  using Medina;

  public class PointConfigurationOrange : PointCommon.PointConfiguration
  {
    public PointConfigurationOrange(
      StackType stack = StackType.Any,
      ModemType modem = ModemType.ThreeG)
      : base(new IoConfigurationOrange(), stack, (HardwareType) EmbeddedDataReader.ReadInt32(1848), modem)
    {
    }

    /// <summary>
    /// Builds from an existing configuration with the given stack and modem and an embedded Orange
    /// hardware type; no new IoConfigurationOrange is created here.
    /// </summary>
    public PointConfigurationOrange(
      PointConfiguration existingPc,
      StackType existingStack,
      PointCommon.ModemType existingModem)
      : base(
        existingPc, (HardwareType) EmbeddedDataReader.ReadInt32(1852), existingStack, existingModem)
    {
    }
  }
}
