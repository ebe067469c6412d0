namespace Solmevex
{
    /// <summary>
    /// Texts, file filters and RTU file names of the main window's commands.
    /// </summary>
    public static class Solmevex_Strings
    {
        public const string ErrorCaption = " - Error";
        public const string WarningCaption = " - Warning";
        public const string OperationSucceededCaption = " - Operation";

        public const string IdleText = "Ready";
        public const string NotOperationalText = "The RTU is not ready or an operation is in progress.";
        public const string DownloadingFileToPointText = "Downloading file to the RTU...";
        public const string DownloadFileToPointFailureText = "The file could not be downloaded to the RTU.";
        public const string UploadFileToPointFailureText = "The file could not be uploaded from the RTU.";
        public const string UploadTempFileErrorPrefix = "Cannot create the upload file in ";
        public const string UpgrdText = "Upgrading firmware...";
        public const string PemUploading = "Downloading PEM file to the RTU...";
        public const string SleepText = "The RTU will be put to sleep. Continue?";
        public const string SuspendProtocolText = "The RTU protocol will be suspended. Continue?";

        /// <summary>
        /// Local name of an uploaded configuration; {0} is the time of the upload.
        /// </summary>
        public const string UploadPccFilePrefix = "Upload_{0}.pcc";

        public const string FirmwareUpgradeFileFilter = "Firmware files (*.*)|*.*";
        public const string PointPemFileFilter = "PEM files (*.pem)|*.pem|All Files (*.*)|*.*";

        // File names on the RTU.
        public const string PccRemoteFileName = "PCC.TXT";
        public const string PointPemRemoteFileName = "RAM0/Trusted/Security1.pem";
        public const string UpgrdRemoteFileName = "UPGRADE.BIN";
        public const string RtuDiagsRemoteFileName = "RTUDIAG.TXT";
        public const string ModDiagsRemoteFileName = "MODDIAG.TXT";
        public const string SysDiagsRemoteFileName = "SYSDIAG.TXT";
        public const string MedinaDiagsRemoteFileName = "MEDDIAG.TXT";
    }
}
