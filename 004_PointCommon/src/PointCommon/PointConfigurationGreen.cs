/*
 * Creates point configurations with a hardware type read from the data blob. The first constructor
 * builds a new IoConfigurationGreen and defaults to any stack and a 3G modem. The second passes an
 * existing configuration, stack and modem to the base, with a hardware type from a different
 * offset.
 */
using Medina;
using Localization;

namespace PointCommon
{
    public class PointConfigurationGreen : PointConfiguration
    {
        public PointConfigurationGreen(
            StackType stack = StackType.Any,
            ModemType modem = ModemType.ThreeG) :
            base(new IoConfigurationGreen(),
                 stack, (HardwareType)EmbeddedDataReader.ReadInt32(820), modem)
        {
        }

        public PointConfigurationGreen(
            PointConfiguration existingPc,
            StackType existingStack,
            ModemType existingModem) :
            base(existingPc, (HardwareType)EmbeddedDataReader.ReadInt32(824), existingStack, existingModem)
        {
        }
    }
}
