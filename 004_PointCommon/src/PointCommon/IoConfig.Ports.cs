namespace PointCommon
{
    /// <summary>
    /// Pin constants and the port list of the seven-pin connector that the callers name.
    /// </summary>
    public partial class IoConfig
    {
        public const int TOTAL_IO_COUNT = NumberOfPins;
        public const int TotalPins = NumberOfPins;
        public const int PIN_NPWR = Pin1;
        public const int MAX_DEVICE_CHANNEL_NUMBER = MaxPinIndex;
        public const int OUTPUT_PIN_MIN = MinPinIndex;
        public const int OUTPUT_PIN_COUNT = NumberOfPins;
        public const int OUTPUT_PIN_STEP = 1;
        public const int LED_PIN = MaxPinIndex;

        /// <summary>
        /// One entry per pin, in pin index order.
        /// </summary>
        protected static readonly IoPortInfo[] _ioPorts =
        {
            new IoPortInfo(GetPinNumber(Pin1)),
            new IoPortInfo(GetPinNumber(Pin2)),
            new IoPortInfo(GetPinNumber(Pin4)),
            new IoPortInfo(GetPinNumber(Pin5)),
            new IoPortInfo(GetPinNumber(Pin6)),
            new IoPortInfo(GetPinNumber(Pin7)),
            new IoPortInfo(GetPinNumber(Pin11))
        };
    }

    /// <summary>
    /// A connector port, known by its connector pin number.
    /// </summary>
    public class IoPortInfo
    {
        public IoPortInfo(int pinNumber)
        {
            PinNumber = pinNumber;
        }

        public int PinNumber { get; private set; }
    }
}
