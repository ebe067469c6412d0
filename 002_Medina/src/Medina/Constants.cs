namespace Medina
{
    /// <summary>
    /// Fixed values shared by the trend code and the program.
    /// </summary>
    public static class Constants
    {
        /// <summary>Trend entry times down to the microsecond.</summary>
        public const string DATETIME_MICROSECONDS_FORMAT = "yyyy-MM-dd HH:mm:ss.ffffff";

        /// <summary>Ticks of the time a new trend store starts from: no entry yet.</summary>
        public const long DEFAULT_DATETIME = 0;

        /// <summary>Longest trend period in minutes: one day and one minute.</summary>
        public const ushort Min1441 = 1441;
    }
}
