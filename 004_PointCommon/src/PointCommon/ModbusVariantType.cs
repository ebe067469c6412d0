/*
 * Modbus variants: RTU is implicitly 0 and so the default, and ASCII is 1.
 */
namespace PointCommon
{
    public enum ModbusVariantType
    {
        RTU,
        ASCII
    }
}
