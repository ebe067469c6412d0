using System;
namespace Medina
{

    /// <summary>
    /// Medina.OperationCompletedEventArgs is a class containing information related to the 
    /// operation completed event.
    /// It is issued when an on-going operation has either completed successfully, timed out or been aborted 
    /// and the operation is no longer in progress.
    /// </summary>
    public class OperationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// The Medina.MedinaSession operation that has been completed.
        /// </summary>
        public MedinaSession.Operations Operation;
        /// <summary>
        /// The Medina.MedinaSession operation completion state that the completed operation has reached.
        /// </summary>
        public MedinaSession.OperationCompletionState CompletionState;
    }

}
