using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// Stack states of the connected RTU that the dialogs test ConnectedRtuStack against.
    /// </summary>
    public static class StackValue
    {
        /// <summary>
        /// The command state, in which the RTU takes a new time: the stack the Set RTU time menu
        /// gate (CanExecuteCommandFtpModeOnly) requires.
        /// </summary>
        public const StackType Command = StackType.RtuStackTrends;
    }
}
