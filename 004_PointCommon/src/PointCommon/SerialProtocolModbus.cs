/*
 * Holds the settings of a Modbus serial link and reports changes to them through the base
 * PropertyChanged event. The constructor stores all eight values straight into the fields, so
 * building an object raises no notifications, and no value is range-checked. Each property setter
 * compares the new value with its field and, only when they differ, stores it and raises
 * PropertyChanged with the property's own name.
 */
namespace PointCommon
{
    public partial class SerialProtocolModbus : SerialProtocol
    {
        private BaudRateType _baudRate;
        private ModbusSerialSettingsType _serialSettings;
        private int _modbusSlaveAddress;    // aka Unit id
        private ModbusVariantType _modbusVariant;
        private int _responseTimeout;
        private int _commandDelay;
        private int _bootTime;
        private bool _modbusWakeup;

        /// <summary>
        /// Arguments are stored as given, with no checks on address, timeout, delay or boot time
        /// values, including negative ones.
        /// </summary>
        public SerialProtocolModbus(
            BaudRateType baudRate,
            ModbusSerialSettingsType serialSettings,
            int modbusSlaveAddress,    // aka Unit id
            ModbusVariantType modbusVariant,
            int responseTimeout,
            int commandDelay,
            int bootTime,
            bool modbusWakeup)
            : base()
        {
            _baudRate = baudRate;
            _serialSettings = serialSettings;
            _modbusSlaveAddress = modbusSlaveAddress;    // aka Unit id
            _modbusVariant = modbusVariant;
            _responseTimeout = responseTimeout;
            _commandDelay = commandDelay;
            _bootTime = bootTime;
            _modbusWakeup = modbusWakeup;
        }

        /// <summary>
        /// Assigning the current value is silent, while a change raises one notification. Each name
        /// passed is a string literal, so renaming a property also requires changing its string, or
        /// listeners will see the old name.
        /// </summary>
        public BaudRateType BaudRate { get { return _baudRate; } set { if (value != _baudRate) { _baudRate = value; NotifyPropertyChanged("BaudRate"); } } }
        public ModbusSerialSettingsType SerialSettings { get { return _serialSettings; } set { if (value != _serialSettings) { _serialSettings = value; NotifyPropertyChanged("SerialSettings"); } } }
        public int ModbusSlaveAddress { get { return _modbusSlaveAddress; } set { if (value != _modbusSlaveAddress) { _modbusSlaveAddress = value; NotifyPropertyChanged("ModbusSlaveAddress"); } } }
        public ModbusVariantType ModbusVariant { get { return _modbusVariant; } set { if (value != _modbusVariant) { _modbusVariant = value; NotifyPropertyChanged("ModbusVariant"); } } }
        public int ResponseTimeout { get { return _responseTimeout; } set { if (value != _responseTimeout) { _responseTimeout = value; NotifyPropertyChanged("ResponseTimeout"); } } }
        public int CommandDelay { get { return _commandDelay; } set { if (value != _commandDelay) { _commandDelay = value; NotifyPropertyChanged("CommandDelay"); } } }
        public int BootTime { get { return _bootTime; } set { if (value != _bootTime) { _bootTime = value; NotifyPropertyChanged("BootTime"); } } }
        public bool ModbusWakeup { get { return _modbusWakeup; } set { if (value != _modbusWakeup) { _modbusWakeup = value; NotifyPropertyChanged("ModbusWakeup"); } } }
    }
}
