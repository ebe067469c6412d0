namespace Medina
{
    /// <summary>
    /// Data link settings used by LowLevel. No value for them is given anywhere in this code; see
    /// each for why it was chosen.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Milliseconds allowed between two received bytes of one frame before the frame is handed
        /// back. Bytes arrive in bursts through the serial driver, so this is kept well above the
        /// byte time of the slowest line.
        /// </summary>
        public const int CTS_INTER_SYMBOL_TIMEOUT = 1000;

        /// <summary>
        /// Bytes in a data frame: a checksum follows each frame, and a receiver hands a frame back
        /// once it holds this many bytes, so it must exceed the longest escaped message.
        /// </summary>
        public const int CTS_MAX_DATAFRAME_LENGTH = 2048;
    }
}
