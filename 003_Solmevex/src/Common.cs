namespace Solmevex
{
    /// <summary>
    /// Values shared by the program's windows.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// Days that must pass before another licence request is sent.
        /// </summary>
        public const int LICENSE_REQUEST_INTERVAL_DAYS = 7;
    }
}
