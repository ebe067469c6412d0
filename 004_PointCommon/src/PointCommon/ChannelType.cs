namespace PointCommon
{
    using Localization;

    /// <summary>
    /// To be regarded as 'storage form', will all be inside DB and given a name here
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Digital input type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDigitalInput", typeof(StringResources))]
        DigitalInput = 0,

        /// <summary>
        /// Analogue active volt.
        /// </summary>
        [LocalizableDescription("ChannelTypeActiveVoltage", typeof(StringResources))]
        ActiveVoltage = 1,

        /// <summary>
        /// Analogue active loop.
        /// </summary>
        [LocalizableDescription("ChannelTypeActiveLoop", typeof(StringResources))]
        ActiveLoop = 2,

        /// <summary>
        /// Analogue passive loop.
        /// </summary>
        [LocalizableDescription("ChannelTypePassiveLoop", typeof(StringResources))]
        PassiveLoop = 3,

        /// <summary>
        /// Analogue passive voltage.
        /// </summary>
        [LocalizableDescription("ChannelTypePassiveVoltage", typeof(StringResources))]
        PassiveVoltage = 4,

        /// <summary>
        /// Counter input type.
        /// </summary>
        [LocalizableDescription("ChannelTypeCounterInput", typeof(StringResources))]
        CounterInput = 5,

        /// <summary>
        /// Digital output port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDigitalOutput", typeof(StringResources))]
        DigitalOutput = 6,

        /// <summary>
        /// HART device enable port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeHART", typeof(StringResources))]
        HART = 7,

        /// <summary>
        /// UART serial data type.
        /// </summary>
        [LocalizableDescription("ChannelTypeUART", typeof(StringResources))]
        UART = 8,

        /// <summary>
        /// ModbusRS232 serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS232", typeof(StringResources))]
        ModbusRS232 = 9,

        /// <summary>
        /// ModbusRS485Full serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS485Full", typeof(StringResources))]
        ModbusRS485Full = 10,

        /// <summary>
        /// ModbusRS485Half serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeModbusRS485Half", typeof(StringResources))]
        ModbusRS485Half = 11,

        /// <summary>
        /// Sdi12 port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeSdi12", typeof(StringResources))]
        Sdi12 = 12,

        /// <summary>
        /// DorsaNix serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeDorsaNix", typeof(StringResources))]
        DorsaNix = 13,

        /// <summary>
        /// PeldevexCT serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypePeldevexCT", typeof(StringResources))]
        PeldevexCT = 14,

        /// <summary>
        /// Mainstream serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeMainstream", typeof(StringResources))]
        Mainstream = 15,

        /// <summary>
        /// Sdi12Multidrop serial data port type.
        /// </summary>
        [LocalizableDescription("ChannelTypeSdi12Multidrop", typeof(StringResources))]
        Sdi12Multidrop = 16
    }
}
