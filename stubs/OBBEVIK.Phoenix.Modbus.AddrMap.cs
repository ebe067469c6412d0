// Stand-in for the Modbus address map of the outstation firmware (OBBEVIK.Phoenix.Modbus.AddrMap),
// which is not in the repository: only the members that PointCommon names, in the order they are
// named, with the values their position gives. AllocatedIoConfig uses them as the initial channel
// settings.
namespace OBBEVIK.Phoenix.Modbus
{
    public static class AddrMap
    {
        public enum DigInputValueBits : uint
        {
            dimid_None
        }

        public enum AnaActiveInputValue : uint
        {
            iaiv_2ma
        }

        public enum CounterInputValues : uint
        {
            cintval_Count1,
            cintval_Count2,
            cintval_Cycles
        }
    }
}
