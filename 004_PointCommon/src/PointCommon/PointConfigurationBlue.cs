/*
 * Point configuration for the Blue variant, pairing IoConfigurationBlue with a hardware type read
 * from embedded data.
 */
namespace PointCommon
{
  using Localization;
  using Medina;

  public class PointConfigurationBlue : PointCommon.PointConfiguration
  {
    public PointConfigurationBlue(
      StackType stack = StackType.Any,
      ModemType modem = ModemType.ThreeG)
      : base(
        new IoConfigurationBlue(),
        stack,
        (HardwareType) EmbeddedDataReader.ReadInt32(1840),
        modem)
    {
    }

    /// <summary>
    /// Builds from an existing configuration with the given stack and modem and an embedded Blue
    /// hardware type; no new IoConfigurationBlue is created here.
    /// </summary>
    public PointConfigurationBlue(
      PointConfiguration existingPc,
      StackType existingStack,
      PointCommon.ModemType existingModem)
      : base(existingPc, (HardwareType) EmbeddedDataReader.ReadInt32(1844), existingStack, existingModem)
    {
    }
  }
}
