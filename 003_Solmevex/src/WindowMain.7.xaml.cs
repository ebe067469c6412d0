namespace Solmevex
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Medina;
    using log4net;
    using log4net.Appender;
    using log4net.Config;
    using log4net.Repository.Hierarchy;
    using System.Windows.Threading;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Security.Permissions;
    using System.Windows.Resources;
    using Microsoft.Win32;

    #region  P U B L I C   //////////////////////////////////////////////////////////////////////////////////////////////////////

    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        #region PRIVATE FUNCTIONS

        // METHODS @ OPEN CONNECTION

        private void OpenConnection(string portName)
        {
            if (ca084dfd415715714aee830b160b1ee38 == null)
            {
                // A null port name returns before any connection object is created, so a later
                // call can try again.
                if (portName == null)
                {
                    log.Error("Port name is null. Aborting connection open");
                    MessageBox.Show("There was a problem retrieving the profile port name!",
                                    AppHelper.GetAppHelper().Product + " Console", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                ca084dfd415715714aee830b160b1ee38 = new SerialConnection(portName);
                if (ca084dfd415715714aee830b160b1ee38.IsConnectionOpen())
                {
                    c0ad38547218ecf84c92fc62027805f6b = false;
                    // create Medina state and messager object
                    c7e3d61e6b016bf79580a1b77bd1f8a52 = new MedinaSession(ca084dfd415715714aee830b160b1ee38, MedinaAgentType.Console);

                    // The handlers are attached as soon as the session exists, before any query is
                    // started from this method, so the first completion or progress report reaches
                    // this window.
                    c7e3d61e6b016bf79580a1b77bd1f8a52.OperationCompleted += new EventHandler<OperationCompletedEventArgs>(session_OperationCompleted);
                    c7e3d61e6b016bf79580a1b77bd1f8a52.OperationProgress += new EventHandler<OperationProgressEventArgs>(_session_OperationProgress);
                    c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;

                    // A new link starts with ca07a19304ad7ba001799b8674c491b2d cleared, so the
                    // first successful QueryId starts OpQueryAll.
                    ca07a19304ad7ba001799b8674c491b2d = false;

                    c4445449a936fa99c146080715a398141 = true;

                    if (c7e3d61e6b016bf79580a1b77bd1f8a52.ConnectedRtu != null && !Session.OperationInProgress)
                    {
                        TimeSpan pollRate;

                        // Poll interval: 1 s when both flags are set, 2 s when only
                        // ca3cbdbf4e2ce1edc45dd020577e9ede7 is set, and 500 ms otherwise.
                        if (ca3cbdbf4e2ce1edc45dd020577e9ede7)
                        {
                            if (c0efe42f518c19ea0bfa10a1dbb637960)
                            {
                                pollRate = new TimeSpan(0, 0, 1);
                            }
                            else
                            {
                                pollRate = new TimeSpan(0, 0, 2);
                            }
                        }
                        else
                        {
                            pollRate = new TimeSpan(0, 0, 0, 0, 500);
                        }

                        c7958baa188f10c5c9c40f0aa8a318a6f.Text = "Querying device...";
                        c751529e13d372071113ffb0bd6da93cf.IsIndeterminate = true;

                        // A DispatcherTimer raises Tick on the thread that created it. That lets
                        // deviceQueryTimer_Tick touch controls directly, provided this method runs
                        // on the UI thread.
                        DeviceQueryTimer = new DispatcherTimer();
                        DeviceQueryTimer.Tick += new EventHandler(deviceQueryTimer_Tick);
                        DeviceQueryTimer.Interval = pollRate;
                        DeviceQueryTimer.Start();
                    }
                    else
                    {
                        // This branch is reached when the port opened but no device answered or an
                        // operation is already running. The connection object stays assigned.
                        log.Warn("Failed to connect to the master device");
                        MessageBox.Show("Failed to connect to " + AppHelper.GetAppHelper().Product +
                                        " Please verify the device is connected and that it is properly powered.", 
                                        AppHelper.GetAppHelper().Product + " Console", 
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // The label is refreshed whether or not the port or the device answered.
                RefreshPortLabel();
            }
            else
            {
                log.Debug("Connection already opened.");
            }
        }


        private void _session_OperationProgress(object sender, OperationProgressEventArgs e)
        {

            // The event may be raised off the UI thread, so the control updates are posted to the
            // dispatcher.
            Dispatcher.BeginInvoke((Action)delegate
            {
                // A Current of 0 leaves the bar indeterminate and the count labels unchanged.
                if (e.Current != 0)
                {
                    // we are in the scene count
                    c751529e13d372071113ffb0bd6da93cf.IsIndeterminate = false;
                    DeviceQueryProgressLabel.Content = e.Current;
                    DeviceQueryTotalLabel.Content = e.Total;
                }
            });
        }

        #endregion

        // MEDINA SESSION SIGNALING ROUTINES

        void session_OperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            if (e.CompletionState == MedinaSession.OperationCompletionState.Successful)
            {
                switch (e.Operation)
                {
                    case MedinaSession.Operations.QueryId:
                        {
                            log.Debug("DIAG: QueryId Operation Successful Occurred");
                            // The follow-up query runs only while
                            // c0ad38547218ecf84c92fc62027805f6b is false and
                            // c4445449a936fa99c146080715a398141 is true. OpenConnection sets both
                            // that way when the link opens.
                            if (!c0ad38547218ecf84c92fc62027805f6b && c4445449a936fa99c146080715a398141)
                            {
                                if (ca07a19304ad7ba001799b8674c491b2d)
                                {
                                    log.Debug("DIAG: Query repeater restarted");
                                    cf07575c901a07f2762933af26586541d.Start();
                                }
                                else
                                {
                                    bool started = Session.OpQueryAll();
                                    log.Debug("DIAG: QueryAll Operation Active notification started");
                                }
                            }
                            break;
                        }
                    case MedinaSession.Operations.Open:
                        {
                            // A successful Open clears these flags and turns PollRetry back on if
                            // a telemetry or ping failure had set one of them.
                            c0ad38547218ecf84c92fc62027805f6b = false;
                            if (c0efe42f518c19ea0bfa10a1dbb637960)
                            {
                                c0efe42f518c19ea0bfa10a1dbb637960 = false;
                                c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;
                            }

                            if (cf1ee9956059d9c1aff8ed680db10f800)
                            {
                                cf1ee9956059d9c1aff8ed680db10f800 = false;
                                c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;
                            }

                            if (ca3cbdbf4e2ce1edc45dd020577e9ede7)
                            {
                                ca3cbdbf4e2ce1edc45dd020577e9ede7 = false;
                            }

                            // The query timer is restarted only when neither
                            // c301eda319a1fea020287511acec0f881 nor
                            // c123d61350f93bbff80e7af7d0db6c51f is set.
                            if (!c301eda319a1fea020287511acec0f881 && !c123d61350f93bbff80e7af7d0db6c51f)
                            {
                                SetQueryTimer();
                            }

                            log.Debug("DIAG: Open Operation Successful Completed");
                            break;
                        }
                    case MedinaSession.Operations.UpdateConduitMode:
                        {
                            log.Debug("DIAG: UpdateConduitMode Operation Successful Occurred");
                            Dispatcher.BeginInvoke((Action)AreTimerDependentControlsEnabled, new object[] { });
                            break;
                        }
                    case MedinaSession.Operations.TerminateConduitMode:
                        {
                            log.Debug("DIAG: TerminateConduitMode Operation Successful Occurred");
                            Dispatcher.BeginInvoke((Action)AreNonTimerDependentControlsEnabled, new object[] { });
                            break;
                        }
                    case MedinaSession.Operations.DataExport:
                        {
                            log.Debug("DIAG: DataExport Successful Occurred");
                            break;
                        }
                    case MedinaSession.Operations.ReadRtuSettings:
                        {
                            log.Debug("DIAG: ReadRtuSettings Operation Successful Occurred");
                            Dispatcher.BeginInvoke((Action)DisplayRtuSettings, new object[] { });
                            break;
                        }
                    case MedinaSession.Operations.Close:
                        {
                            log.Debug("DIAG: Close Operation Successful Occurred");
                            // Invoke blocks this thread until the label is refreshed, so the
                            // telemetry check below runs after the port status is shown.
                            this.Dispatcher.Invoke((Action)delegate() { RefreshPortLabel(); });

                            // The flags are tested before anything in this handler clears them.
                            // Only a successful Open resets them.
                            if (cf1ee9956059d9c1aff8ed680db10f800 || c0efe42f518c19ea0bfa10a1dbb637960)
                            {
                                ShowTelemetryFail();
                            }
                            break;
                        } 
                    case MedinaSession.Operations.ReadBusAndDevices:
                        {
                            log.Debug("DIAG: ReadBusAndDevices Active Notification Occurred");
                            Dispatcher.BeginInvoke((Action)DisplayReadBusAndDevicesFail);
                            break;
                        }
                    case MedinaSession.Operations.PingFail:
                        {
                            log.Debug("DIAG: PingFail Operation Successful Occurred");
                            Dispatcher.BeginInvoke((Action)ShowPingFail);
                            break;
                        }
                    case MedinaSession.Operations.Disconnect:
                        {
                            log.Debug("DIAG: Disconnect Operation Successful Occurred");
                            Dispatcher.Invoke((Action)delegate() { RefreshPortLabel(); });
                            break;
                        }
                    case MedinaSession.Operations.Ping:
                        {
                            log.Debug("DIAG: Ping Operation Successful Occurred");
                            break;
                        }
                    case MedinaSession.Operations.RtuSettingsConfirmation:
                        {
                            log.Debug("DIAG: RtuSettingsConfirmation Active Notification Occurred");
                            break;
                        }
                    default:
                        {
                            log.Debug("DIAG: " + e.Operation.ToString() + " Active Notification Occurred");
                            // Successful operations with no case of their own are reported to the
                            // user in a message box.
                            MessageBoxResult result = MessageBox.Show("DIAG: " + e.Operation.ToString() + " Completed",
                                                            AppHelper.GetAppHelper().Product + " Console", 
                                                            MessageBoxButton.OK, MessageBoxImage.Information);
                            break;
                        }    
                }
            }
            else if (e.CompletionState == MedinaSession.OperationCompletionState.Cancelled)
            {
                // A cancelled promotion removes the diagnostic file only when a path was recorded,
                // and turns polling retries back on.
                if ((e.Operation == MedinaSession.Operations.PromoteFirmware) && c301eda319a1fea020287511acec0f881)
                {
                    if (DiagFileSpec.Length > 0)
                        File.Delete(DiagFileSpec);

                    log.Error(e.Operation.ToString() + " Cancelled");
                    c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;
                    MessageBoxResult result = MessageBox.Show("Firmware promotion to device was cancelled. Device operation is not affected.", 
                                                    AppHelper.GetAppHelper().Product + " Console", 
                                                    MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    log.Error("Cancelled: " + e.Operation.ToString());
                    // A cancelled Open with the monitor window open clears that window instead of
                    // showing a message.
                    if ((e.Operation == MedinaSession.Operations.Open) && MonitorWindow != null)
                    {
                        Dispatcher.BeginInvoke((Action)delegate()
                        {
                            MonitorInvalidClearedFromHomeWindow();
                        });
                    }
                    else if ((e.Operation != MedinaSession.Operations.Ping) && 
                             (e.Operation != MedinaSession.Operations.RtuSettingsConfirmation))
                    {
                        MessageBoxResult result = MessageBox.Show(e.Operation.ToString() + " Cancelled",
                                                        AppHelper.GetAppHelper().Product + " Console",
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            else if (e.CompletionState == MedinaSession.OperationCompletionState.Timeout)
            {
                // This logging block is not part of the else chain below. A Close timeout can
                // therefore be logged here and again in its own branch.
                if (ca3cbdbf4e2ce1edc45dd020577e9ede7)
                {
                    if ((e.Operation == MedinaSession.Operations.Close) && !c0ad38547218ecf84c92fc62027805f6b)
                    {
                        log.Debug("DIAG: Close Operation Timeout Occurred");
                    }
                    else
                    {
                        log.Info("DIAG: " + e.Operation.ToString() + " Operation Timeout Occurred");
                    }
                }

                // An Open timeout without c4445449a936fa99c146080715a398141 set skips this branch
                // and reaches the final else, where it is logged as an error and may clear the
                // monitor window.
                if ((e.Operation == MedinaSession.Operations.Open) && c4445449a936fa99c146080715a398141)
                {
                    // Setting ca07a19304ad7ba001799b8674c491b2d makes the next successful QueryId
                    // restart cf07575c901a07f2762933af26586541d instead of starting OpQueryAll.
                    // The flag is cleared again only when OpenConnection opens a fresh link.
                    ca07a19304ad7ba001799b8674c491b2d = true;
                    Rtu rtu = c7e3d61e6b016bf79580a1b77bd1f8a52.ConnectedRtu;

                    log.Debug("DIAG: Ping Operation Active notification started");

                    if (rtu != null)
                    {
                        if (!Session.OperationInProgress)
                        {
                            // OpQueryId is started only when a device is attached and the session
                            // is idle. Otherwise the Open timeout ends here with no retry.
                            bool started = Session.OpQueryId();

                            log.Debug("DIAG: Ping Operation Active notification completed");
                        }
                    }
                }
                else if (e.Operation == MedinaSession.Operations.PromoteFirmware)
                {
                    log.Warn("DIAG: PromoteFirmware Operation Timeout Occurred");
                }
                else if (e.Operation == MedinaSession.Operations.Ping)
                {
                    // Both branches do the same thing. Only the message text differs, depending on
                    // c0efe42f518c19ea0bfa10a1dbb637960.
                    if (c0efe42f518c19ea0bfa10a1dbb637960)
                    {
                        log.Error("DIAG: Ping Operation Timeout Occurred");
                        // PollRetry is turned off on a ping timeout. Only a later successful Open
                        // or a cancelled firmware promotion in this handler turns it back on.
                        c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = false;
                        MessageBoxResult result = MessageBox.Show("The connection to the " + 
                                                        AppHelper.GetAppHelper().Product + 
                                                        " device has timed out. The Supervising System is no longer communicating.", 
                                                        AppHelper.GetAppHelper().Product + " Console", 
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        log.Error("DIAG: Ping Operation Timeout Occurred");
                        c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = false;
                        MessageBoxResult result = MessageBox.Show("The connection to the " + 
                                                        AppHelper.GetAppHelper().Product + 
                                                        " device has timed out. The device appears to be disconnected.",
                                                        AppHelper.GetAppHelper().Product + " Console", 
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else if ((e.Operation == MedinaSession.Operations.Close) && !c0ad38547218ecf84c92fc62027805f6b)
                {
                    log.Debug("DIAG: Close Operation Timeout Occurred");
                }
                else
                {
                    log.Error("DIAG: " + e.Operation.ToString() + " Operation Timeout Occurred");
                    if ((e.Operation == MedinaSession.Operations.Open) && MonitorWindow != null)
                    {
                        Dispatcher.BeginInvoke((Action)delegate()
                        {
                            MonitorInvalidClearedFromHomeWindow();
                        });
                    }
                    else if (e.Operation != MedinaSession.Operations.Ping && e.Operation != MedinaSession.Operations.RtuSettingsConfirmation)
                    {
                        MessageBox.Show(e.Operation.ToString() + " Timeout", 
                                        AppHelper.GetAppHelper().Product + " Console", 
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            else if ((e.CompletionState == MedinaSession.OperationCompletionState.Failed) &&
                     (e.Operation != MedinaSession.Operations.Open))
            {
                log.Warn(e.Operation.ToString() + " Operation Command Failed");
            }
            else if (e.CompletionState == MedinaSession.OperationCompletionState.Unsupported)
            {
                log.Warn(e.Operation.ToString() + " Unsupported");
            }
            else if (e.CompletionState == MedinaSession.OperationCompletionState.InvalidBusParms)
            {
                log.Warn("DIAG: Invalid Bus Parameters Detected");
            }
            else
            {
                log.Error("DIAG: unimplemented status received: " + e.Operation.ToString() + " operation, " + e.CompletionState.ToString() + " return value");
                c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = false;
                MessageBox.Show("Received Unimplemented status: " + 
                                e.Operation.ToString() + " operation, " + 
                                e.CompletionState.ToString() + " return value",
                                AppHelper.GetAppHelper().Product + " Console", 
                                MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // This runs after every completion state, so the profile is saved only once no
            // operation is in progress, ca3cbdbf4e2ce1edc45dd020577e9ede7 is false and
            // c0ad38547218ecf84c92fc62027805f6b is true. A successful Open clears both of those
            // flags, so that completion alone never triggers a save.
            if (!c7e3d61e6b016bf79580a1b77bd1f8a52.OperationInProgress && !ca3cbdbf4e2ce1edc45dd020577e9ede7 && c0ad38547218ecf84c92fc62027805f6b)
            {
                Dispatcher.BeginInvoke((Action)delegate() { SaveProfile(); });
            }
        }
     }

    #endregion
}
