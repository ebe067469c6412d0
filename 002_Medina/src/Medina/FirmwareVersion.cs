namespace Medina
{
    /// <summary>
    /// FirmwareVersionShort from which a unit stores and sends its trends in the newer forms. No
    /// release numbers are known here, so every unit is taken to have them.
    /// </summary>
    public enum FirmwareVersion
    {
        /// <value>Orange units below this keep analogue trends in the short form</value>
        LOG_COMS_FIRMWARE_SHORT_TRENDS_START_INDEX = 0,
        /// <value>units from this on are read with the big trend read</value>
        LOG_COMS_FIRMWARE_BIG_TREND_START_INDEX = 0,
    }
}
