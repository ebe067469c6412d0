using System;
using System.Net;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        // Keys of the modem section read by ReadModemSettings, as WriteConfiguration2 names them.
        private const string dynamicDialInIntervalParameter = "c.dyn.dial";
        private const string reedSwitchCausesContactParameter = "c.ccp.switch";
        private const string modemPowerSelectedParameter = "sys.power";
        private const string modemTypeParameter = "m.stack";
        private const string selectedMediaParameter = "m.media";
        private const string apnNameParameter = "nw.apn";
        private const string apnUserNameParameter = "nw.user";
        private const string apnPasswordParameter = "nw.pass";
        private const string antennaSelectionParameter = "ant.apn.sel";
        private const string signalStrengthThresholdParameter = "sig.thresh";
        private const string radioBandParameter = "m.rad.band";
        private const string authenticationParameter = "nw.auth";
        private const string networkOperatorSelectionParameter = "nw.op.sel";
        private const string atCommandTimeoutParameter = "cmd.to";
        private const string deregistrationTimeoutParameter = "deregistration.to";
        private const string atCommandRetryParameter = "cmd.retry";
        private const string registrationTimeoutParameter = "registration.to";
        private const string connectionRetryParameter = "conn.retry";
        private const string overallTimeoutParameter = "overall.to";
        private const string powerOnParameter = "power.on";
        private const string powerOffParameter = "power.off";
        private const string createSocketTimeoutParameter = "socket.to";
        private const string startBearerTimeoutParameter = "bearer.to";
        private const string createSocketDelayParameter = "socket.delay";

        // The trend backup key of generation one and two POINTs, which have no trend log.
        private const string trendBackupParameter = "TrendLogBackup";

        // Line numbers in messages count from 1.
        private const int minimumConfigurationLines = 1;

        // Values of the reed switch and modem power settings.
        private const string ModemPowerHighWhenSet = "enable";
        private const string ModemPowerLowWhenSet = "disable";
        private const string modemPowerNormalWhenSet = "Normal";
        private const string modemPowerLowWhenSet = "Low";
        private const string modemPowerHighWhenSet = "High";

        // Selected media names.
        private const string SMSPrefixTitle = "SMS";
        private const string HTTPPrefixTitle = "HTTP";
        private const string GSMPrefixTitle = "GSM";

        /// <summary>
        /// Reads a "key=value" entry whose value is one word.
        /// </summary>
        static private string ReadCapturedValue(string[] fileByLine, ref int fileLineNumber, string c)
        {
            return ReadCapturedValue(fileByLine, ref fileLineNumber, c, @"[^ #;]*");
        }

        /// <summary>
        /// Reads the [Communication Settings] section that WriteWitsSettings writes.
        /// </summary>
        private static int ReadDeviceSettings(string[] lines, int lineNo, PointConfiguration pc)
        {
            ExpectSection(lines, ref lineNo, @"\[Communication Settings\]");
            ReadCapturedValue(lines, ref lineNo, "WITSVersion", "[0-9]+");
            ReadCapturedValue(lines, ref lineNo, "WITSZeroLengthRecord", "[0-9]+");
            pc.BcfType = (BcfTypeType)Convert.ToInt32(ReadCapturedValue(lines, ref lineNo, "BinaryControlFileType", "[0-9]+"));
            pc.FieldDeviceOnScan = "1" == ReadCapturedValue(lines, ref lineNo, "FieldDeviceOnScan", "[01]");
            pc.WitsLoggingDiscardMode = (WitsLoggingDiscardModeType)Convert.ToInt32(ReadCapturedValue(lines, ref lineNo, "WITSLoggingDiscardMode", "[0-9]+"));
            pc.LogFileFillingThreshold = Convert.ToInt32(ReadCapturedValue(lines, ref lineNo, "LogFileFillingThreshold", "-?[0-9]+"));
            pc.LogFileNoLongerFillingThreshold = Convert.ToInt32(ReadCapturedValue(lines, ref lineNo, "LogFileNoLongerFillingThreshold", "-?[0-9]+"));
            // The battery values are written unscaled, so they are read back the same way.
            pc.ScaleBatteryLowVoltageProperties = false;
            pc.BatteryLowVoltageThreshold = ReadCapturedValue(lines, ref lineNo, "BatteryLowVoltageThreshold", "[^;]*");
            pc.BatteryLowVoltageHysteresis = ReadCapturedValue(lines, ref lineNo, "BatteryLowVoltageHysteresis", "[^;]*");
            pc.ScaleBatteryLowVoltageProperties = true;
            return lineNo;
        }

        /// <summary>
        /// Reads the [FTP Settings] section that WriteFtpSettings writes.
        /// </summary>
        private static int ReadFtpSettings(string[] lines, int lineNo, PointConfiguration pc)
        {
            ExpectSection(lines, ref lineNo, @"\[FTP Settings\]");
            pc.Identifier = ReadCapturedValue(lines, ref lineNo, "Identifier", "[^;]*");
            pc.CsvLocation = ReadCapturedValue(lines, ref lineNo, "SendFileLocation", "[^;]*");
            pc.UpdateLocation = ReadCapturedValue(lines, ref lineNo, "UpdateFileLocation", "[^;]*");
            pc.FtpUserName = ReadCapturedValue(lines, ref lineNo, "UserName", "[^;]*");
            pc.FtpPassword = new NetworkCredential(string.Empty, ReadCapturedValue(lines, ref lineNo, "Password", "[^;]*")).SecurePassword;
            pc.FtpProtocol = (FtpProtocolType)Convert.ToInt16(ReadCapturedValue(lines, ref lineNo, "Protocol", "[0-9]+"));
            return lineNo;
        }
    }
}
