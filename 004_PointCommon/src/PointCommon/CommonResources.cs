namespace PointCommon
{
    /// <summary>
    /// Tool tips that HelperSupportedFeatures gives when a configuration needs a feature the
    /// connected RTU lacks.
    /// </summary>
    public static class CommonResources
    {
        public const string ttMessageSingleShotInvalid = "The connected RTU does not support the single shot modem.";
        public const string ttMessageSingleShotInvalidStack = "The connected RTU does not support the single shot stack.";
        public const string ttMessageNbiotInvalid = "The connected RTU does not support NB-IoT.";
        public const string ttMessage32BitAisInvalid = "The connected RTU does not support 32 bit analogue inputs.";
        public const string ttMessageDynamicTrendingInvalid = "The connected RTU does not support dynamic analogue trending.";
        public const string ttMessageGireadingInvalid = "The connected RTU does not support these environmental readings.";
        public const string ttMessageGireadingInvalid2 = "The connected RTU does not support this reading.";
    }
}
