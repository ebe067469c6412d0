namespace PointCommon
{
    public partial class PointConfiguration
    {
        private NetworkOperatorSelectionType _networkOperatorSelection;

        // Only an external antenna needs a signal strength threshold.
        private const bool c_extSighnalStrengthRequired = true;
        private const bool c_intSighnalStrengthRequired = false;

        /// <summary>
        /// The older name of LogFileFillingThreshold; both names are raised in change notices.
        /// </summary>
        public int LogFileFillThreshold
        {
            get { return LogFileFillingThreshold; }
            set { LogFileFillingThreshold = value; }
        }
    }
}
