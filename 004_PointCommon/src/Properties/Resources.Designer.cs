namespace PointCommon.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx: the diagnostic level names, exception texts and
    /// the keys of the configuration file's routes and timers sections.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("PointCommon.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string DIAGNOSTIC_LEVEL_ALL
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_ALL", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_CRITICAL
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_CRITICAL", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_ERROR
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_ERROR", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_INFORMATION
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_INFORMATION", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_OPERATION
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_OPERATION", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_WARNING
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_WARNING", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_RECV_CRITICAL_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_RECV_CRITICAL_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_RECV_ERR_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_RECV_ERR_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_RECV_INFORMATION_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_RECV_INFORMATION_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_RECV_WARN_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_RECV_WARN_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_SEND_INFORMATION_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_SEND_INFORMATION_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_SEND_RECV
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_SEND_RECV", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_SEND_RECV_D
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_SEND_RECV_D", resourceCulture); }
        }

        internal static string DIAGNOSTIC_LEVEL_SEND_RECV_N
        {
            get { return ResourceManager.GetString("DIAGNOSTIC_LEVEL_SEND_RECV_N", resourceCulture); }
        }

        internal static string FORMATEXCEPTION_IP_CONVERT
        {
            get { return ResourceManager.GetString("FORMATEXCEPTION_IP_CONVERT", resourceCulture); }
        }

        internal static string FORMATEXCEPTION_LOCALTIME
        {
            get { return ResourceManager.GetString("FORMATEXCEPTION_LOCALTIME", resourceCulture); }
        }

        internal static string FORMATEXCEPTION_PORT_CONVERT
        {
            get { return ResourceManager.GetString("FORMATEXCEPTION_PORT_CONVERT", resourceCulture); }
        }

        internal static string FORMATEXCEPTION_SPLIT
        {
            get { return ResourceManager.GetString("FORMATEXCEPTION_SPLIT", resourceCulture); }
        }

        internal static string NOTSUPPORTEDEXCEPTION_USED
        {
            get { return ResourceManager.GetString("NOTSUPPORTEDEXCEPTION_USED", resourceCulture); }
        }

        internal static string PrimaryComment
        {
            get { return ResourceManager.GetString("PrimaryComment", resourceCulture); }
        }

        internal static string DefaultMedia
        {
            get { return ResourceManager.GetString("DefaultMedia", resourceCulture); }
        }

        internal static string StackTypeChoice
        {
            get { return ResourceManager.GetString("StackTypeChoice", resourceCulture); }
        }

        internal static string HowManyMediasSupportedByPoint
        {
            get { return ResourceManager.GetString("HowManyMediasSupportedByPoint", resourceCulture); }
        }

        internal static string UnsignedInt
        {
            get { return ResourceManager.GetString("UnsignedInt", resourceCulture); }
        }

        internal static string Hex10Prefix
        {
            get { return ResourceManager.GetString("Hex10Prefix", resourceCulture); }
        }

        internal static string HexNumberPrefix
        {
            get { return ResourceManager.GetString("HexNumberPrefix", resourceCulture); }
        }

        internal static string BinaryIPAdress
        {
            get { return ResourceManager.GetString("BinaryIPAdress", resourceCulture); }
        }

        internal static string BinaryPhoneNumber
        {
            get { return ResourceManager.GetString("BinaryPhoneNumber", resourceCulture); }
        }

        internal static string MediaGprs
        {
            get { return ResourceManager.GetString("MediaGprs", resourceCulture); }
        }

        internal static string MediaLan
        {
            get { return ResourceManager.GetString("MediaLan", resourceCulture); }
        }

        internal static string MediaSatellite
        {
            get { return ResourceManager.GetString("MediaSatellite", resourceCulture); }
        }

        internal static string MediaDUN
        {
            get { return ResourceManager.GetString("MediaDUN", resourceCulture); }
        }

        internal static string SecondaryComment
        {
            get { return ResourceManager.GetString("SecondaryComment", resourceCulture); }
        }

        internal static string InverselyProportionalToProbabilityConnectionSucceedingPerAttempt
        {
            get { return ResourceManager.GetString("InverselyProportionalToProbabilityConnectionSucceedingPerAttempt", resourceCulture); }
        }

        internal static string NetworkRetryConstant
        {
            get { return ResourceManager.GetString("NetworkRetryConstant", resourceCulture); }
        }

        internal static string ShortRetryWhenPSTNBearerFailureResponseReceived
        {
            get { return ResourceManager.GetString("ShortRetryWhenPSTNBearerFailureResponseReceived", resourceCulture); }
        }

        internal static string HowLongHaveWeWaitedBeforeRetryingConnection
        {
            get { return ResourceManager.GetString("HowLongHaveWeWaitedBeforeRetryingConnection", resourceCulture); }
        }

        internal static string FirstPollTimeout
        {
            get { return ResourceManager.GetString("FirstPollTimeout", resourceCulture); }
        }

        internal static string LastPollTimeout
        {
            get { return ResourceManager.GetString("LastPollTimeout", resourceCulture); }
        }

        internal static string OverallTimeout
        {
            get { return ResourceManager.GetString("OverallTimeout", resourceCulture); }
        }

        internal static string MedinaComment
        {
            get { return ResourceManager.GetString("MedinaComment", resourceCulture); }
        }

        internal static string MedinaSettingsGroup
        {
            get { return ResourceManager.GetString("MedinaSettingsGroup", resourceCulture); }
        }

        internal static string MedinaSettingsAddress
        {
            get { return ResourceManager.GetString("MedinaSettingsAddress", resourceCulture); }
        }

        internal static string MedinaProtocolType
        {
            get { return ResourceManager.GetString("MedinaProtocolType", resourceCulture); }
        }

        internal static string Caption
        {
            get { return ResourceManager.GetString("Caption", resourceCulture); }
        }
    }
}
