/*
 * Opens a serial link to the device, wraps it in a console-type MedinaSession, and reacts to every
 * operation that session reports as finished. OpenConnection creates the port and the session,
 * subscribes the progress and completion handlers, and starts a DispatcherTimer that drives device
 * queries. session_OperationCompleted branches first on the completion state and then on the
 * operation, and chains follow-up work such as QueryId to OpQueryAll, or a successful Open to a
 * PCC upload or a timer restart. Shared flags (_ExitAll, _SessionIsEstablished,
 * _IsHandlingRequestInterval, _IsDevicesBusy, _IsFirmwareDownload, _IsConfigDownload) carry state
 * from opening the link to the callbacks, and they decide when the profile is saved. Most UI work
 * in the callbacks is queued through the Dispatcher.
 */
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
            // Only one connection at a time: a non-null serialPort means a link already exists,
            // and the call then only writes a debug log entry.
            if (serialPort == null)
            {
                // A null port name aborts before any port object is created, so serialPort stays
                // null and a later call can try again.
                if (portName == null)
                {
                    log.Error("Port name is null. Aborting connection open");
                    MessageBox.Show("There was a problem retrieving the profile port name!",
                                    AppHelper.GetAppHelper().Product + " Console", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The connection is constructed first, and whether it actually opened is checked
                // on the next line rather than assumed.
                serialPort = new SerialConnection(portName);
                if (serialPort.IsConnectionOpen())
                {
                    // Clearing _ExitAll matters twice: the QueryId follow-up runs only while it is
                    // false, and the profile save at the end of session_OperationCompleted needs
                    // it to be true.
                    _ExitAll = false;
                    // create Medina state and messager object
                    Session = new MedinaSession(serialPort, MedinaAgentType.Console);

                    // The handlers are attached right after the session is created, so every later
                    // completion and progress report from it reaches this window.
                    Session.OperationCompleted += new EventHandler<OperationCompletedEventArgs>(session_OperationCompleted);
                    Session.OperationProgress += new EventHandler<OperationProgressEventArgs>(_session_OperationProgress);
                    // PollRetry starts out true here. A successful Open and a cancelled firmware
                    // promotion set it true again, while ping timeouts and unrecognised completion
                    // states set it false.
                    Session.PollRetry = true;

                    // A new link starts with _IsHandlingRequestInterval cleared, so the
                    // first successful QueryId starts OpQueryAll.
                    _IsHandlingRequestInterval = false;

                    // A timed-out Open takes the OpQueryId retry branch only while this flag is
                    // true. Otherwise it falls through to the generic timeout handling.
                    _SessionIsEstablished = true;

                    // The query timer starts only when the session already reports a connected RTU
                    // and is idle. Otherwise the user gets an error box, but serialPort and
                    // Session stay assigned, so a second call to OpenConnection only logs.
                    if (Session.ConnectedRtu != null && !Session.OperationInProgress)
                    {
                        TimeSpan pollRate;

                        // Poll interval: 1 s when both flags are set, 2 s when only
                        // _IsDevicesBusy is set, and 500 ms otherwise.
                        if (_IsDevicesBusy)
                        {
                            // Example: _IsDevicesBusy true and _IsFirmwareDownload false gives a 2
                            // s interval. Both flags false gives 500 ms whatever
                            // _IsFirmwareDownload holds.
                            if (_IsFirmwareDownload)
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
                            // The five-argument TimeSpan constructor takes days, hours, minutes,
                            // seconds and milliseconds, so this is half a second.
                            pollRate = new TimeSpan(0, 0, 0, 0, 500);
                        }

                        statusTextBlock.Text = "Querying device...";
                        // The bar stays indeterminate until _session_OperationProgress receives a
                        // report with a nonzero Current.
                        operationProgress.IsIndeterminate = true;

                        // A fresh timer is created on each successful open. SetQueryTimer later
                        // restarts this same instance after a successful Open operation.
                        DeviceQueryTimer = new DispatcherTimer();
                        DeviceQueryTimer.Tick += new EventHandler(deviceQueryTimer_Tick);
                        DeviceQueryTimer.Interval = pollRate;
                        DeviceQueryTimer.Start();
                    }
                    else
                    {
                        log.Warn("Failed to connect to the master device");
                        MessageBox.Show("Failed to connect to " + AppHelper.GetAppHelper().Product +
                                        " Please verify the device is connected and that it is properly powered.", 
                                        AppHelper.GetAppHelper().Product + " Console", 
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // When the port did not open, serialPort is reset to null so the guard at the
                    // top lets the next call try again. No session is created in this case.
                    serialPort = null;
                }

                // Runs on both outcomes, so the indicators match whether or not a port object now
                // exists.
                RefreshPortLabel();
            }
            else
            {
                log.Debug("Connection already opened.");
            }
        }


        /// <summary>
        /// Progress reports are applied to the labels through BeginInvoke, so the controls are only
        /// touched on the UI thread.
        /// </summary>
        private void _session_OperationProgress(object sender, OperationProgressEventArgs e)
        {

            Dispatcher.BeginInvoke((Action)delegate
            {
                // A report with Current 0 changes nothing. Example: Current 3 and Total 12 make
                // the bar determinate and show 3 and 12 in the two labels.
                if (e.Current != 0)
                {
                    // we are in the scene count
                    operationProgress.IsIndeterminate = false;
                    DeviceQueryProgressLabel.Content = e.Current;
                    DeviceQueryTotalLabel.Content = e.Total;
                }
            });
        }

        #endregion

        // MEDINA SESSION SIGNALING ROUTINES

        void session_OperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            // Only successful completions chain further work. The other states mostly log, show a
            // message or change PollRetry, and the profile check at the end runs after all of
            // them.
            if (e.CompletionState == MedinaSession.OperationCompletionState.Successful)
            {
                switch (e.Operation)
                {
                    case MedinaSession.Operations.QueryId:
                        {
                            log.Debug("DIAG: QueryId Operation Successful Occurred");
                            // The follow-up query runs only while
                            // _ExitAll is false and
                            // _SessionIsEstablished is true. OpenConnection sets both
                            // that way when the link opens.
                            if (!_ExitAll && _SessionIsEstablished)
                            {
                                if (_IsHandlingRequestInterval)
                                {
                                    log.Debug("DIAG: Query repeater restarted");
                                    // In this mode _waitForQueryIdFlush is started rather than a
                                    // new full query being issued.
                                    _waitForQueryIdFlush.Start();
                                }
                                else
                                {
                                    // The full query is issued straight from inside the completion
                                    // callback, which chains the session from identifying the unit
                                    // to querying it.
                                    bool started = Session.OpQueryAll();
                                    log.Debug("DIAG: QueryAll Operation Active notification started");
                                }
                            }
                            break;
                        }
                    // A successful Open ends any firmware or config download in progress: each
                    // flag is cleared and PollRetry is turned back on.
                    case MedinaSession.Operations.Open:
                        {
                            _ExitAll = false;
                            if (_IsFirmwareDownload)
                            {
                                _IsFirmwareDownload = false;
                                Session.PollRetry = true;
                            }

                            if (_IsConfigDownload)
                            {
                                _IsConfigDownload = false;
                                Session.PollRetry = true;
                            }

                            if (_IsDevicesBusy)
                            {
                                // Clearing _IsDevicesBusy here, together with _ExitAll cleared
                                // above, is what keeps the save check at the end from firing on
                                // this completion.
                                _IsDevicesBusy = false;
                            }

                            // A queried TalnoVel unit goes on to upload its PCC.TXT. Otherwise the
                            // query timer is restarted only when neither
                            // syncTime_ nor
                            // fileTransferWasSuccessful_ is set.
                            if (TalnoVelConnectedAndReady)
                            {
                                // UploadPccFile is queued on the UI thread. The UploadFile case
                                // below then picks up the result of that upload.
                                Dispatcher.BeginInvoke(UploadPccFile);
                            }
                            else if (!syncTime_ && !fileTransferWasSuccessful_)
                            {
                                // SetQueryTimer only restarts an existing timer, so this does
                                // nothing if OpenConnection never created one.
                                SetQueryTimer();
                            }

                            log.Debug("DIAG: Open Operation Successful Completed");
                            break;
                        }
                    case MedinaSession.Operations.UpdateConduitMode:
                        {
                            log.Debug("DIAG: UpdateConduitMode Operation Successful Occurred");
                            // The empty object[] argument lets a method group be passed to the
                            // Dispatcher.BeginInvoke(Delegate, params object[]) overload.
                            Dispatcher.BeginInvoke(AreTimerDependentControlsEnabled, new object[] { });
                            break;
                        }
                    case MedinaSession.Operations.TerminateConduitMode:
                        {
                            log.Debug("DIAG: TerminateConduitMode Operation Successful Occurred");
                            // Both the update and terminate cases end in the same command requery.
                            // They differ only in which method name is queued.
                            Dispatcher.BeginInvoke(AreNonTimerDependentControlsEnabled, new object[] { });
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
                            Dispatcher.BeginInvoke(DisplayRtuSettings, new object[] { });
                            break;
                        }
                    case MedinaSession.Operations.Close:
                        {
                            log.Debug("DIAG: Close Operation Successful Occurred");
                            // Invoke blocks this callback until the indicators are refreshed, so
                            // they show the closed link before the download check below runs.
                            this.Dispatcher.Invoke(delegate () { RefreshPortLabel(); });

                            // A Close that arrives while a config or firmware download flag is
                            // still set is reported as a failed transfer. The flags themselves are
                            // left set here.
                            if (_IsConfigDownload || _IsFirmwareDownload)
                            {
                                ShowTelemetryFail();
                            }
                            break;
                        } 
                    case MedinaSession.Operations.ReadBusAndDevices:
                        {
                            log.Debug("DIAG: ReadBusAndDevices Active Notification Occurred");
                            Dispatcher.BeginInvoke(DisplayReadBusAndDevicesFail);
                            break;
                        }
                    case MedinaSession.Operations.PingFail:
                        {
                            log.Debug("DIAG: PingFail Operation Successful Occurred");
                            Dispatcher.BeginInvoke(ShowPingFail);
                            break;
                        }
                    case MedinaSession.Operations.Disconnect:
                        {
                            log.Debug("DIAG: Disconnect Operation Successful Occurred");
                            // Invoke is used here, as in the Close case, so the indicators are
                            // updated before the callback returns.
                            Dispatcher.Invoke(delegate () { RefreshPortLabel(); });
                            break;
                        }
                    case MedinaSession.Operations.Ping:
                        {
                            log.Debug("DIAG: Ping Operation Successful Occurred");
                            break;
                        }
                    case MedinaSession.Operations.Trending:
                        {
                            log.Debug("DIAG: Trending Operation Successful Occurred");
                            break;
                        }
                    case MedinaSession.Operations.RtuSettingsConfirmation:
                        {
                            log.Debug("DIAG: RtuSettingsConfirmation Active Notification Occurred");
                            break;
                        }
                    // The session's own operations, each handed to the window's step for its result.
                    case MedinaSession.Operations.UploadFile:
                        {
                            log.Debug("DIAG: UploadFile Operation Successful Occurred");
                            // The connection's own PCC upload, not the user's Upload command or a
                            // diagnostics fetch, is read for the unit's state first.
                            if (!syncTime_ && !fileTransferWasSuccessful_)
                            {
                                Dispatcher.BeginInvoke(SetConnectedRtuSecurityLevel);
                            }
                            Dispatcher.BeginInvoke(RtuConnected);
                            break;
                        }
                    case MedinaSession.Operations.DownloadFile:
                        {
                            log.Debug("DIAG: DownloadFile Operation Successful Occurred");
                            // A completed file download is handed to OperationComplete on the UI
                            // thread. No flag is changed here.
                            Dispatcher.BeginInvoke(OperationComplete);
                            break;
                        }
                    case MedinaSession.Operations.GetCVs:
                        {
                            log.Debug("DIAG: GetCVs Operation Successful Occurred");
                            Dispatcher.BeginInvoke(ProcessGetCVs);
                            break;
                        }
                    case MedinaSession.Operations.TimeGetLong:
                        {
                            log.Debug("DIAG: TimeGetLong Operation Successful Occurred");
                            Dispatcher.BeginInvoke(RefreshFromConnectedRtu);
                            break;
                        }
                    case MedinaSession.Operations.OperationalState:
                        {
                            log.Debug("DIAG: OperationalState Operation Successful Occurred");
                            Dispatcher.BeginInvoke(SetRtuState);
                            break;
                        }
                    case MedinaSession.Operations.CheckFileExists:
                        {
                            log.Debug("DIAG: CheckFileExists Operation Successful Occurred");
                            Dispatcher.BeginInvoke(RtuConnectionError);
                            break;
                        }
                    // Any operation without its own case is logged and also shown in a modal
                    // information box, which holds up this handler until it is dismissed.
                    default:
                        {
                            log.Debug("DIAG: " + e.Operation.ToString() + " Active Notification Occurred");
                            MessageBoxResult result = MessageBox.Show("DIAG: " + e.Operation.ToString() + " Completed",
                                                            AppHelper.GetAppHelper().Product + " Console", 
                                                            MessageBoxButton.OK, MessageBoxImage.Information);
                            break;
                        }    
                }
            }
            else if (e.CompletionState == MedinaSession.OperationCompletionState.Cancelled)
            {
                // Only a firmware promotion cancelled while syncTime_ is set gets this special
                // handling. Every other cancellation takes the else branch.
                if ((e.Operation == MedinaSession.Operations.PromoteFirmware) && syncTime_)
                {
                    // The length check skips deletion when no diagnostics file path was recorded.
                    // File.Delete does not throw if the file is already gone.
                    if (DiagFileSpec.Length > 0)
                        File.Delete(DiagFileSpec);

                    log.Error(e.Operation.ToString() + " Cancelled");
                    Session.PollRetry = true;
                    MessageBoxResult result = MessageBox.Show("Firmware promotion to device was cancelled. Device operation is not affected.", 
                                                    AppHelper.GetAppHelper().Product + " Console", 
                                                    MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    log.Error("Cancelled: " + e.Operation.ToString());
                    // A cancelled Open with a monitor window open clears that window instead of
                    // showing a message. Ping and RtuSettingsConfirmation cancellations are only
                    // logged.
                    if ((e.Operation == MedinaSession.Operations.Open) && MonitorWindow != null)
                    {
                        Dispatcher.BeginInvoke(delegate ()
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
                // While devices are busy, a timeout first gets an extra log line here. It is then
                // still handled by the branch chain below.
                if (_IsDevicesBusy)
                {
                    if ((e.Operation == MedinaSession.Operations.Close) && !_ExitAll)
                    {
                        log.Debug("DIAG: Close Operation Timeout Occurred");
                    }
                    else
                    {
                        log.Info("DIAG: " + e.Operation.ToString() + " Operation Timeout Occurred");
                    }
                }

                // An Open timeout without _SessionIsEstablished set skips this branch
                // and reaches the final else, where it is logged as an error and may clear the
                // monitor window.
                if ((e.Operation == MedinaSession.Operations.Open) && _SessionIsEstablished)
                {
                    // Setting _IsHandlingRequestInterval makes the next successful QueryId
                    // restart _waitForQueryIdFlush instead of starting OpQueryAll.
                    // The flag is cleared again only when OpenConnection opens a fresh link.
                    _IsHandlingRequestInterval = true;
                    // The session's current RTU is read once. A null value means there is no unit
                    // to re-identify, so nothing more is sent.
                    Rtu rtu = Session.ConnectedRtu;

                    log.Debug("DIAG: Ping Operation Active notification started");

                    if (rtu != null)
                    {
                        // OpQueryId is sent only when the session is idle. If another operation is
                        // running, this timeout produces no retry.
                        if (!Session.OperationInProgress)
                        {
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
                    // _IsFirmwareDownload.
                    if (_IsFirmwareDownload)
                    {
                        log.Error("DIAG: Ping Operation Timeout Occurred");
                        // Ping timeouts turn PollRetry off before telling the user. OpenConnection
                        // and a later successful Open turn it back on.
                        Session.PollRetry = false;
                        MessageBoxResult result = MessageBox.Show("The connection to the " + 
                                                        AppHelper.GetAppHelper().Product + 
                                                        " device has timed out. The Supervising System is no longer communicating.", 
                                                        AppHelper.GetAppHelper().Product + " Console", 
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        log.Error("DIAG: Ping Operation Timeout Occurred");
                        Session.PollRetry = false;
                        MessageBoxResult result = MessageBox.Show("The connection to the " + 
                                                        AppHelper.GetAppHelper().Product + 
                                                        " device has timed out. The device appears to be disconnected.",
                                                        AppHelper.GetAppHelper().Product + " Console", 
                                                        MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else if ((e.Operation == MedinaSession.Operations.Close) && !_ExitAll)
                {
                    log.Debug("DIAG: Close Operation Timeout Occurred");
                }
                else
                {
                    log.Error("DIAG: " + e.Operation.ToString() + " Operation Timeout Occurred");
                    // An Open timeout reaching here, with _SessionIsEstablished false, clears the
                    // monitor window if one is open, just as a cancelled Open does.
                    if ((e.Operation == MedinaSession.Operations.Open) && MonitorWindow != null)
                    {
                        Dispatcher.BeginInvoke(delegate ()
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
                // Reached by a failed Open and by any completion state not tested above. Each of
                // them turns PollRetry off and shows a message box.
                log.Error("DIAG: unimplemented status received: " + e.Operation.ToString() + " operation, " + e.CompletionState.ToString() + " return value");
                Session.PollRetry = false;
                MessageBox.Show("Received Unimplemented status: " + 
                                e.Operation.ToString() + " operation, " + 
                                e.CompletionState.ToString() + " return value",
                                AppHelper.GetAppHelper().Product + " Console", 
                                MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // This runs after every completion state, so the profile is saved only once no
            // operation is in progress, _IsDevicesBusy is false and
            // _ExitAll is true. A successful Open clears both of those
            // flags, so that completion alone never triggers a save.
            if (!Session.OperationInProgress && !_IsDevicesBusy && _ExitAll)
            {
                // SaveProfile is queued, so it runs on the UI thread after this handler has
                // returned.
                Dispatcher.BeginInvoke(delegate () { SaveProfile(); });
            }
        }

        /// <summary>
        /// Shows the port and connection state.
        /// </summary>
        private void RefreshPortLabel()
        {
            // This and DisplayRtuSettings both delegate to UpdateConnectionIndicators, so the two
            // refresh the same controls.
            UpdateConnectionIndicators();
        }

        /// <summary>
        /// Starts the device query timer of the open connection again.
        /// </summary>
        private void SetQueryTimer()
        {
            if (DeviceQueryTimer != null)
            {
                // Start is queued through the Dispatcher because this is called from the session
                // callback. The timer is then started on the UI thread that created it in
                // OpenConnection.
                Dispatcher.BeginInvoke(DeviceQueryTimer.Start);
            }
        }

        /// <summary>
        /// The command states depend on the connection, so they are asked for again.
        /// </summary>
        private void AreTimerDependentControlsEnabled()
        {
            // InvalidateRequerySuggested makes WPF run CanExecute again for its commands, so
            // buttons follow the new conduit mode.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Identical to AreTimerDependentControlsEnabled: both only force a command requery, and
        /// they are queued for different conduit operations.
        /// </summary>
        private void AreNonTimerDependentControlsEnabled()
        {
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Shows what is known of the connected RTU.
        /// </summary>
        private void DisplayRtuSettings()
        {
            UpdateConnectionIndicators();
        }

        /// <summary>
        /// Called directly from the Close completion, not through the Dispatcher. It logs first and
        /// then blocks on an error box.
        /// </summary>
        private void ShowTelemetryFail()
        {
            log.Error("Telemetry to the RTU failed.");
            MessageBox.Show("The transfer to the RTU failed. The RTU closed the connection.",
                            AppHelper.GetAppHelper().Product + " Console",
                            MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Queued from the ReadBusAndDevices success case. It logs an error and shows an error box
        /// to the user.
        /// </summary>
        private void DisplayReadBusAndDevicesFail()
        {
            log.Error("Reading the bus and devices of the RTU failed.");
            MessageBox.Show("Reading the bus and devices of the RTU failed.",
                            AppHelper.GetAppHelper().Product + " Console",
                            MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Queued when the session reports the PingFail operation. It logs the missed answer and
        /// then shows it to the user.
        /// </summary>
        private void ShowPingFail()
        {
            log.Error("The RTU did not answer the ping.");
            MessageBox.Show("The RTU did not answer the ping.",
                            AppHelper.GetAppHelper().Product + " Console",
                            MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Saves the user's settings.
        /// </summary>
        private void SaveProfile()
        {
            // Settings.Default.Save persists the application's user-scoped settings. It is reached
            // only through the exit check at the end of session_OperationCompleted.
            Solmevex.Properties.Settings.Default.Save();
        }
     }

    #endregion
}
