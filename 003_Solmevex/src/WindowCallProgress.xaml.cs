using System;
using System.ComponentModel;
using System.Windows;
using Medina;

namespace Solmevex
{
    /// <summary>
    /// Shows the progress the RTU session reports: the running operation with its percentage and
    /// message, and each finished operation with how it ended.
    /// </summary>
    public partial class WindowCallProgress : Window
    {
        private MedinaSession _session;

        public WindowCallProgress()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The owner is set before Show, so the main window's session is reachable here.
            _session = (Owner as WindowMain).Session;
            _session.OperationProgress += Session_OperationProgress;
            _session.OperationCompleted += Session_OperationCompleted;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _session.OperationProgress -= Session_OperationProgress;
            _session.OperationCompleted -= Session_OperationCompleted;
        }

        // The session raises its events on its own thread, so the controls are updated through
        // the dispatcher.
        private void Session_OperationProgress(object sender, OperationProgressEventArgs e)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                textBlockOperation.Text = e.Operation.ToString();
                progressBarOperation.Value = e.PercentComplete;
                textBlockMessage.Text = e.Message;
            });
        }

        private void Session_OperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                textBlockOperation.Text = "";
                progressBarOperation.Value = 0;
                listBoxCompleted.Items.Insert(0, DateTime.Now.ToLongTimeString() + "  " + e.Operation + ": " + e.CompletionState);
            });
        }
    }
}
