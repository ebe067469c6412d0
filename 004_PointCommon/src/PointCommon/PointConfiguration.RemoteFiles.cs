namespace PointCommon
{
    public partial class PointConfiguration
    {
        /// <summary>
        /// File on the RTU that holds the HL7 log data.
        /// </summary>
        public const string SourceLogDataHL7Path = "LOGDATA.HL7";

        /// <summary>
        /// File on the RTU that holds the calibration constants of the submersion sensor.
        /// </summary>
        public const string TargetCVCGCPath = "CVCGC.TXT";

        /// <summary>
        /// End of the local file name a calibration constants upload is saved under.
        /// </summary>
        public const string LocalDownloadCVRTU = "CVRTU.TXT";
    }
}
