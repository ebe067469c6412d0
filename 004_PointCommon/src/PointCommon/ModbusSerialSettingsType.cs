/*
 * Lists serial frame settings in the usual data-bits, parity, stop-bits notation, so 8E1 means 8
 * data bits, even parity and one stop bit. The described members run 0 to 6, with 8N1 as 0 and so
 * the default.
 */
namespace PointCommon
{
    using Localization;

    public enum ModbusSerialSettingsType
    {
        [LocalizableDescription("ModbusSerial8N1", typeof(StringResources))]
        ModbusSerial8N1 = 0,

        [LocalizableDescription("ModbusSerial8N2", typeof(StringResources))]
        ModbusSerial8N2 = 1,

        [LocalizableDescription("ModbusSerial8O1", typeof(StringResources))]
        ModbusSerial8O1 = 2,

        [LocalizableDescription("ModbusSerial8E1", typeof(StringResources))]
        ModbusSerial8E1 = 3,

        [LocalizableDescription("ModbusSerial9N1", typeof(StringResources))]
        ModbusSerial9N1 = 4,

        [LocalizableDescription("ModbusSerial9O1", typeof(StringResources))]
        ModbusSerial9O1 = 5,

        [LocalizableDescription("ModbusSerial9E1", typeof(StringResources))]
        ModbusSerial9E1 = 6,

        // Other names the callers use for the members above.
        Serial8N1 = ModbusSerial8N1,
        Serial8O1 = ModbusSerial8O1,

        // Members the callers name that have no counterpart above.
        NotUsed = 7,
        /// <summary>
        /// Follows NotUsed = 7 implicitly, so Serial7N1 is 8 and Serial7E1 is 9. Neither has a
        /// description, and adding a member before them shifts both.
        /// </summary>
        Serial7N1,
        Serial7E1
    }
}
