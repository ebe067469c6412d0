namespace PointCommon
{
    /// <summary>
    /// Media names a configuration selects; Gprs equals the GPRS media name of Resources.
    /// </summary>
    public static class MediaType
    {
        public const string Gsm = "GSM";
        public const string Gprs = "GPRS";
        public const string Gprs2 = "GPRS2";
        public const string Ftp = "FTP";
    }

    /// <summary>
    /// Time and event constants of the outstation.
    /// </summary>
    public static class Station
    {
        public const int ONE_SECOND_IN_MILLISECONDS = 1000;
        public const int ONE_MINUTE_IN_SECONDS = 60;

        /// <summary>
        /// The only output contact value a counter rollover may carry: the binary input event is
        /// raised in time.
        /// </summary>
        public const int BINARY_INPUT_EVENT_IN_TIME = 1;
    }

    /// <summary>
    /// Limits of the point list in a configuration file.
    /// </summary>
    public static class PointCollection
    {
        public const int MIN_RESPONSE_WAIT_MILLISECONDS = 0;
        public const int MAX_RESPONSE_WAIT_MILLISECONDS = 60000;

        /// <summary>
        /// From this configuration file version on, level change values are written in scaled
        /// units.
        /// </summary>
        public const int LEVEL_CHANGE_UNITS_FOR_PCC_VER_34 = 34;
    }

    /// <summary>
    /// Configuration file versions.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// From this version on, Modbus serial bits and parity are written as two keys.
        /// </summary>
        public const int versionWithWords = 2;
    }

    /// <summary>
    /// DNP3 static group numbers of the point kinds, as in GroupAndVariation's table.
    /// </summary>
    public enum NatureType
    {
        BinaryInput = 1,
        CounterInput = 20,
        AnalogueInput = 30
    }

    /// <summary>
    /// Helpers for the pin keys of a configuration file.
    /// </summary>
    public static class PccMethods
    {
        public static class Constants
        {
            /// <summary>
            /// Prefix of the log lines about values the configuration file could not hold.
            /// </summary>
            public const string idPrefixFilter7 = "PCC filter: ";
        }

        public static class Regex
        {
            /// <summary>
            /// Pattern of a numbered pin key line: "PinModbusSerialBits" gives
            /// "^Pin\d+ModbusSerialBits:(?&lt;Bits&gt;\d+)$", the value captured under the last part
            /// of the key name.
            /// </summary>
            public static string GetKeyFilterValue(string key)
            {
                string name = key.Substring("Pin".Length);
                string group = name.Substring("ModbusSerial".Length);
                return "^Pin\\d+" + name + ":(?<" + group + ">\\d+)$";
            }
        }
    }

    /// <summary>
    /// Names of the Medina configuration file keys read by ReadDiagnosticSettings and
    /// ReadModemSettings, as WriteDiagnostics and WriteConfiguration2 write them.
    /// </summary>
    public static class MedinaConfigurationParameterNames
    {
        public const string DiagnosticConfig = @"\[DiagnosticController\]";
        public const string SelectedDiagnosticLevel = "Level";
        public const string DiagnosticBackup = "DiagnosticBackup";
        public const string TrendBackup = "TrendBackup";
        public const string CommsInterval = "c.comms";
        public const string CommsAlignment = "c.comms.align";
        public const string CommsAlignmentValueAny = "any";
        public const string NetworkOperator = "nw.op";

        public static class MedinaConfigurationParameterValue
        {
            public const string Http = "Http";
            public const string Gsm = "Gsm";
            public const string Ethernet = "Ethernet";
        }
    }

    /// <summary>
    /// Keys of the Medina section of a configuration file.
    /// </summary>
    public enum MedinaSettings
    {
        MedinaType = 0
    }

    /// <summary>
    /// Pin counts of the IO address map.
    /// </summary>
    public enum IoAddress
    {
        TotalPinCount = IoConfig.NumberOfPins
    }
}

namespace PointCommon
{
    /// <summary>
    /// Names of the internal analogue points that AnalogueInputPoint scales as voltages.
    /// </summary>
    public static class PhysicalPoints
    {
        public static class Scaling
        {
            public const string Vdb = "Vdb";
            public const string Vdc = "Vdc";
            public const string Vac = "Vac";
        }
    }
}
