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
        /// <summary>
        /// Units done so far, e.g. bytes of a file transfer; 0 when the operation has no count.
        /// </summary>
        public int Current;
        /// <summary>
        /// Units in the whole operation.
        /// </summary>
        public int Total;
    }
}
