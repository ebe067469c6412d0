using System;

namespace Medina
{
    public class OperationProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Identifies which session operation the progress belongs to.
        /// </summary>
        public MedinaSession.Operations Operation;
        /// <summary>
        /// Share of the operation done so far, as a percentage.
        /// </summary>
        public int PercentComplete;
        public string Message;
    }
}
