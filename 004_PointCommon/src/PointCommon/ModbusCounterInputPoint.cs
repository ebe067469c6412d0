namespace PointCommon
{
    /// <summary>
    /// A counter input read from a Modbus slave: the counter point plus its first register, the
    /// register data format (DataFormatNoFloat on stacks without float support) and the register
    /// order.
    /// </summary>
    public class ModbusCounterInputPoint : CounterInputPoint
    {
        private int registerOne;
        private DataFormatType dataFormat;
        private DataFormatTypeNoFloat dataFormatNoFloat;
        private ModbusEndianType modbusEndian;
        private RegisterTypeSixteenBit registerType;

        public int RegisterOne
        {
            get { return registerOne; }
            set
            {
                if (value != this.registerOne)
                {
                    this.registerOne = value;
                    this.NotifyPropertyChanged("RegisterOne");
                }
            }
        }

        /// <summary>
        /// Last register the value spans: a 32 bit format takes the register after RegisterOne
        /// too.
        /// </summary>
        public int RegisterTwo
        {
            get
            {
                if (dataFormat == DataFormatType.FLOAT32 || dataFormat == DataFormatType.INT32
                    || dataFormatNoFloat == DataFormatTypeNoFloat.INT32)
                {
                    return this.registerOne + 1;
                }
                return this.registerOne;
            }
        }

        public RegisterTypeSixteenBit RegisterType
        {
            get { return registerType; }
            set
            {
                if (value != this.registerType)
                {
                    this.registerType = value;
                    this.NotifyPropertyChanged("RegisterType");
                }
            }
        }

        public DataFormatType DataFormat
        {
            get { return dataFormat; }
            set
            {
                if (value != this.dataFormat)
                {
                    this.dataFormat = value;
                    this.NotifyPropertyChanged("DataFormat");
                }
            }
        }

        public DataFormatTypeNoFloat DataFormatNoFloat
        {
            get { return dataFormatNoFloat; }
            set
            {
                if (value != this.dataFormatNoFloat)
                {
                    this.dataFormatNoFloat = value;
                    this.NotifyPropertyChanged("DataFormatNoFloat");
                }
            }
        }

        public ModbusEndianType ModbusEndian
        {
            get { return modbusEndian; }
            set
            {
                if (value != this.modbusEndian)
                {
                    this.modbusEndian = value;
                    this.NotifyPropertyChanged("ModbusEndian");
                }
            }
        }

        public ModbusCounterInputPoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation,
            EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong)
            : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, Point.PointNature.ModbusInputCounter)
        {
            // -1 marks the register as not yet assigned; type starts UnSet until configured.
            registerOne = -1;
            registerType = RegisterTypeSixteenBit.UnSet;
        }

        public ModbusCounterInputPoint(ModbusCounterInputPoint _existing)
            : base(_existing)
        {
            this.registerOne = _existing.RegisterOne;
            this.registerType = _existing.RegisterType;
            this.dataFormat = _existing.DataFormat;
            this.dataFormatNoFloat = _existing.DataFormatNoFloat;
            this.modbusEndian = _existing.ModbusEndian;
        }

        public ModbusCounterInputPoint(CounterInputPoint _existing)
            : base(_existing)
        {
            // A plain counter input carries no register information, so the register starts
            // unassigned.
            this.registerOne = -1;
            this.registerType = RegisterTypeSixteenBit.UnSet;
        }
    }
}
