/*
 * Holds the SDI-12 settings for a single sensor and, separately, for a multidrop bus that carries
 * only a boot time. Both types store their constructor arguments directly without raising events.
 * Their setters raise PropertyChanged with the property name only when the value actually changes.
 */
namespace PointCommon
{
    public partial class SerialProtocolSdi12 : SerialProtocol
    {
        private Sdi12SensorAddressType _sensorAddress;
        private int _sensorBootTime;
        private bool _sensorRequiresAdditionalBreak;

        public SerialProtocolSdi12(
            Sdi12SensorAddressType sensorAddress,
            int sensorBootTime,
            bool sensorRequiresAdditionalBreak)
            : base()
        {
            _sensorAddress = sensorAddress;
            _sensorBootTime = sensorBootTime;
            _sensorRequiresAdditionalBreak = sensorRequiresAdditionalBreak;
        }

        /// <summary>
        /// Setting SensorAddress to its current value raises nothing; any other value is stored and
        /// announced as SensorAddress.
        /// </summary>
        public Sdi12SensorAddressType SensorAddress { get { return _sensorAddress; } set { if (value != _sensorAddress) { _sensorAddress = value; NotifyPropertyChanged("SensorAddress"); } } }
        public int SensorBootTime { get { return _sensorBootTime; } set { if (value != _sensorBootTime) { _sensorBootTime = value; NotifyPropertyChanged("SensorBootTime"); } } }
        public bool SensorRequiresAdditionalBreak { get { return _sensorRequiresAdditionalBreak; } set { if (value != _sensorRequiresAdditionalBreak) { _sensorRequiresAdditionalBreak = value; NotifyPropertyChanged("SensorRequiresAdditionalBreak"); } } }
    }

    public partial class SerialProtocolSdi12Multidrop : SerialProtocol
    {
        private int _busBootTime;

        public SerialProtocolSdi12Multidrop(
            int busBootTime)
            : base()
        {
            _busBootTime = busBootTime;
        }

        /// <summary>
        /// BusBootTime is the multidrop type's only setting and follows the same compare, store,
        /// notify order.
        /// </summary>
        public int BusBootTime { get { return _busBootTime; } set { if (value != _busBootTime) { _busBootTime = value; NotifyPropertyChanged("BusBootTime"); } } }
    }
}
