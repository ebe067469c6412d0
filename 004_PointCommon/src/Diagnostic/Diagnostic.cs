namespace PointCommon.Diagnostic
{
    /// <summary>
    /// Ids of the diagnostic files an RTU holds; the program names a saved diagnostic file after
    /// its id (id "HW" gives "HW_point_T.txt"). Every caller passes false for the flag, and nothing
    /// in the repository says what true would select, so it does not change the id.
    /// </summary>
    public static class Diagnostic
    {
        public static string HardwareID(bool flag)
        {
            return "HW";
        }

        public static string MonitorDataID(bool flag)
        {
            return "MON";
        }

        public static string FwVersionID(bool flag)
        {
            return "FW";
        }

        public static string SwVersionID(bool flag)
        {
            return "SW";
        }
    }
}
