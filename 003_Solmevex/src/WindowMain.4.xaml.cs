using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using PointCommon;
using Medina;
using Solmevex.Properties;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using LogicNP.CryptoLicensing;
using System.ComponentModel;

namespace Solmevex
{
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        #region SupporingCanExecuteRoutedEventHandler

        /// <summary>
        /// Pro-licence gate. It is disabled whenever the instrument is not connected and ready or
        /// an operation is running. Otherwise it is enabled only when the licence status is Valid
        /// and the event source is a Control or ContentPresenter. Any other source stays disabled.
        /// Both licence branches rewrite the same four tooltips, so their text always matches the
        /// licence state last checked here.
        /// </summary>
        private void CanExecuteCommandProLicenseRtuConnected(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!TalnoVelConnectedAndReady || Session.OperationInProgress)
                e.CanExecute = false;
            else
            {
                if (e.Source is Control)
                {
                    if (c2c4522c0157088c21efe282b99258b95.Status == LicenseStatus.Valid)
                    {
                        e.CanExecute = true;
                        c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = null;
                        c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = null;
                        ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "WITS0 configuration.";
                        cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Configure FTP client.";
                    }
                    else
                    {
                        e.CanExecute = false;
                        c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = "Wits config requires Pro license";
                        c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = "Wits config requires Pro license";
                        ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "Wits config requires Pro license";
                        cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Wits config requires Pro license";
                    }
                    c2c4522c0157088c21efe282b99258b95.Dispose();
                }
                else if (e.Source is ContentPresenter)
                {
                    if (c2c4522c0157088c21efe282b99258b95.Status == LicenseStatus.Valid)
                    {
                        e.CanExecute = true;
                        c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = null;
                        c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = null;
                        ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "WITS0 configuration.";
                        cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Configure FTP client.";
                    }
                    else
                    {
                        e.CanExecute = false;
                        c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = "Wits config requires Pro license";
                        c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = "Wits config requires Pro license";
                        ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "Wits config requires Pro license";
                        cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Wits config requires Pro license";
                    }
                    c2c4522c0157088c21efe282b99258b95.Dispose();
                }
                else
                    e.CanExecute = false;
            }
        }

        /// <summary>
        /// This only narrows CanExecuteCommand and never turns its false into true. The result is
        /// true only when the base check passes and TalnoVelConnectedAndReady holds.
        /// </summary>
        private void CanExecuteCommandConnected(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommand(sender, e);
            if (e.CanExecute)
            {
                if (TalnoVelConnectedAndReady)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }



        /// <summary>
        /// Adds "no operation in progress" on top of the connected check.
        /// </summary>
        private void CanExecuteCommandNoOperation(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }


        /// <summary>
        /// Checks run in a fixed order and the first failure returns, so the tooltip names the
        /// first unmet condition: connection, running operation, invalid values, hardware type,
        /// then feature support. Reordering changes which reason the user sees.
        /// </summary>
        private void CanExecuteDownloadCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (!e.CanExecute)
            {
                e.CanExecute = false;
                DownloadFromNoteSetTooltips("Applicable only when device is connected.");
                return;
            }
            if (Session.OperationInProgress)
            {
                e.CanExecute = false;
                DownloadFromNoteSetTooltips("An operation is currently underway.");
                return;
            }
            if (!Validator.IsValid(this))
            {
                e.CanExecute = false;
                DownloadFromNoteSetTooltips("A correct all invalid values first.");
                return;
            }
            // This is a substring test, not equality. Any hardware type string that contains the
            // selected colour passes.
            if (!Session.ConnectedRtu.ConfigInfo.HardwareTypeAsString.Contains(Settings.Default.ColourToConfigure))
            {
                e.CanExecute = false;
                DownloadFromNoteSetTooltips("The HardwareType you are trying to configure is: " + Settings.Default.ColourToConfigure + ".\nIt does not match the HardwareType which is connected.");
                return;
            }
            if (!HelperSupportedPoints.FirmwareIsBeta(Session.ConnectedRtu.FirmwareVersionString))
            {
                //We still have to check the user may queue device config but the device may not support all of our config params.
                //Beta fw returns zero for config version param and supports everthing
                HelperSupportedFeatures.ConfigValid configValid = HelperSupportedFeatures.ConfigValidForConnectedRtu(Session.ConnectedRtu, cd4f534a3e5df01fd9abd56e35b5234b9);
                if (!configValid.Valid)
                {
                    e.CanExecute = false;
                    DownloadFromNoteSetTooltips(configValid.ToolTip);
                    return;
                }
            }

            // Reached only when every check passed. One control's tooltip is cleared and the other
            // gets its normal description back.
            e.CanExecute = true;
            cca9736769db1a4b62da1069e4c4c9875.ToolTip = null;
            c6cb4a4b27d00696bc955c1b9beee43d1.ToolTip = "Clone master settings and download to the connected instrument.";
        }

        /// <summary>
        /// Set the tooltips for the clone and download command
        /// </summary>
        /// <param name="tooltip"></param>
        private void DownloadFromNoteSetTooltips(string tooltip)
        {
            // Both clone/download controls always show the same reason.
            cca9736769db1a4b62da1069e4c4c9875.ToolTip = tooltip;
            c6cb4a4b27d00696bc955c1b9beee43d1.ToolTip = tooltip;
        }

        /// <summary>
        /// Enabled only when connected, idle and the instrument is awake.
        /// </summary>
        private void CanExecuteCommandNoOperationAndNotAsleep(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);

            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (!RtuAsleep)
                        e.CanExecute = true;
                    else
                        e.CanExecute = false;
                }
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }

        /// <summary>
        /// This is the reverse of the awake rule: calibration needs the instrument asleep.
        /// canExecute starts false, so any failed check leaves the command disabled. The tooltip is
        /// cleared first, so only the awake case shows an explanation.
        /// </summary>
        private void CanExecuteCommandCalibrateSubmersion(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            bool canExecute = false;
            cf0eb8718db2f5ac91c1b61699d9425d7.ToolTip = null;
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (RtuAsleep)
                        canExecute = true;
                    else
                        cf0eb8718db2f5ac91c1b61699d9425d7.ToolTip = "Device can not be awake in service mode.";
                }
            }
            e.CanExecute = canExecute;
        }


        /// <summary>
        /// On top of the awake and idle rule, Suspend is enabled only when the operational state
        /// equals Suspend.stateIdle. The cast requires ConnectedRtu to be a TalnoVelRtu; any
        /// other type throws InvalidCastException.
        /// </summary>
        private void CanExecuteSuspendCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandNoOperationAndNotAsleep(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == (int)OperationalStates.Suspend.stateIdle)       //Can sleep if the suspend is idle
                        e.CanExecute = true;
                    else
                        e.CanExecute = false;
                }
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }

        /// <summary>
        /// Resume needs the state to equal stateSuspeneded. Suspend needs stateIdle, so one state
        /// value never enables both commands at once.
        /// </summary>
        private void CanExecuteResumeCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandNoOperationAndNotAsleep(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == (int)OperationalStates.Suspend.stateSuspeneded)         //Can awaken if the suspend is asleep
                        e.CanExecute = true;
                    else
                        e.CanExecute = false;
                }
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }

        /// <summary>
        /// Medina-stack only. The explanatory tooltip is set only when the stack mode is the sole
        /// failing condition. Every other failure clears it so the text never points at the wrong
        /// cause.
        /// </summary>
        private void CanExecuteCommandMedinaModeOnly(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (!RtuAsleep)
                    {
                        if (ConnectedRtuStack == StackType.RtuStackMedina)
                        {
                            e.CanExecute = true;
                            ca4beeefe9f066b25cab2eee5db579d30.ToolTip = null;
                        }
                        else
                        {
                            e.CanExecute = false;
                            ca4beeefe9f066b25cab2eee5db579d30.ToolTip = "Configuring becomes available when conencted instrument is in Medina mode.";
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                        ca4beeefe9f066b25cab2eee5db579d30.ToolTip = null;
                    }
                }
                else
                {
                    e.CanExecute = false;
                    ca4beeefe9f066b25cab2eee5db579d30.ToolTip = null;
                }
            }
            else
            {
                e.CanExecute = false;
                ca4beeefe9f066b25cab2eee5db579d30.ToolTip = null;
            }
        }


        /// <summary>
        /// Same shape as the Medina check, but it requires the Trends stack. The explanation
        /// appears only when the stack mode alone blocks the command.
        /// </summary>
        private void CanExecuteCommandFtpModeOnly(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (!RtuAsleep)
                    {
                        if (ConnectedRtuStack == StackType.RtuStackTrends)
                        {
                            e.CanExecute = true;
                            cfc759f257b1a2aafd3976a5da2317f01.ToolTip = null;
                            ce7c687d3c72ba0659a6ca6908514194a.ToolTip = null;
                        }
                        else
                        {
                            e.CanExecute = false;
                            cfc759f257b1a2aafd3976a5da2317f01.ToolTip = "Configuring ftp client becomes enabled when connected instrument is in standalone mode." +
                                                            "If instrument is connected over ftp change stack mode to standalone.";
                            ce7c687d3c72ba0659a6ca6908514194a.ToolTip = "Configuring ftp client becomes enabled when connected instrument is in standalone mode." +
                                            "If instrument is connected over ftp change stack mode to standalone.";
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                        cfc759f257b1a2aafd3976a5da2317f01.ToolTip = null;
                        ce7c687d3c72ba0659a6ca6908514194a.ToolTip = null;
                    }
                }
                else
                {
                    e.CanExecute = false;
                    cfc759f257b1a2aafd3976a5da2317f01.ToolTip = null;
                    ce7c687d3c72ba0659a6ca6908514194a.ToolTip = null;
                }
            }
            else
            {
                e.CanExecute = false;
                cfc759f257b1a2aafd3976a5da2317f01.ToolTip = null;
                ce7c687d3c72ba0659a6ca6908514194a.ToolTip = null;
            }
        }


        /// <summary>
        /// This tests the Stack of the configuration being edited, not ConnectedRtuStack, and it
        /// builds on CanExecuteCommandValidConfig rather than the connected check.
        /// </summary>
        private void CanExecuteCommandWitsConfig(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandValidConfig(sender, e);
            if (e.CanExecute)
            {
                if (cd4f534a3e5df01fd9abd56e35b5234b9.Stack == StackType.RtuStackTrends)
                {
                    e.CanExecute = true;
                    ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = null;
                }
                else
                {
                    e.CanExecute = false;
                    ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = "Wits configuring can only done with instrument in standalone mode!";
                }
            }
            else
            {
                e.CanExecute = false;
                ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = null;
            }
        }

        /// <summary>
        /// Allowed in either the Trends or Medina stack. Any other stack disables the command with
        /// the same tooltip, whether the instrument is asleep or awake.
        /// </summary>
        private void CanExecuteUploadTrendsCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (e.CanExecute)
            {
                if (ConnectedRtuStack == StackType.RtuStackTrends || ConnectedRtuStack == StackType.RtuStackMedina)
                {
                    e.CanExecute = true;
                    c45d1d0a4d36311d1bd93a989b7e5de69.ToolTip = null;
                }
                else
                {
                    if (RtuAsleep)
                    {
                        e.CanExecute = false;
                        c45d1d0a4d36311d1bd93a989b7e5de69.ToolTip = "Instrument must be awake in Medina mode.";
                    }
                    else
                    {
                        e.CanExecute = false;
                        c45d1d0a4d36311d1bd93a989b7e5de69.ToolTip = "Instrument must be awake in Medina mode.";
                    }
                }
            }
            else
            {
                e.CanExecute = false;
                c45d1d0a4d36311d1bd93a989b7e5de69.ToolTip = null;
            }
        }
        #endregion


        // Event handlers
        #region Event_Handlers



        /// <summary>
        /// Sets the tooltips, licenses.
        /// </summary>
        /// <param name="license"></param>
        /// <returns></returns>
        private bool InternalSetTooltipsAndLicenses(CryptoLicense license)
        {
            // Returns true only for a Valid licence. Only the console menu item of the tab type
            // currently shown (DNP3, WITS or FTP) is updated; other content types are left
            // untouched.
            if (license.Status == LicenseStatus.Valid)
            {
                c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = null;
                c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = null;
                ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "WITS0 configuration.";
                cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Configure FTP client.";
                cf92966536fe6ff7367e0fa7b04fcd8db.ToolTip = null;
                if (c471847bc10e47400bdffd3715f3936de.Content is TabSetDnp3)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetDnp3).MenuItemViewConsole.ToolTip = null;
                else if (c471847bc10e47400bdffd3715f3936de.Content is TabSetWits)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetWits).MenuItemViewConsole.ToolTip = null;
                else if (c471847bc10e47400bdffd3715f3936de.Content is TabSetFtp)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetFtp).MenuItemViewConsole.ToolTip = null;
                return true;
            }
            else
            {
                c7cd2a552a6cd39d669d9e3a02acb2412.ToolTip = "Wits config requires Pro license";
                c4ed548aaa2d283ce43ce09d5e58090b7.ToolTip = "Wits config requires Pro license";
                cf92966536fe6ff7367e0fa7b04fcd8db.ToolTip = "Wits config requires Pro license";
                ca322cf71a3f20798cb11606f4f14e22a.ToolTip = "Wits config requires Pro license";
                cd7694fd1d41ecb9c2e9b7e9593771228.ToolTip = "Wits config requires Pro license";
                if (c471847bc10e47400bdffd3715f3936de.Content is TabSetDnp3)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetDnp3).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                else if (c471847bc10e47400bdffd3715f3936de.Content is TabSetWits)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetWits).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                else if (c471847bc10e47400bdffd3715f3936de.Content is TabSetFtp)
                    (c471847bc10e47400bdffd3715f3936de.Content as TabSetFtp).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                return false;
            }
        }

        /// <summary>
        /// Connection and licence state change without user input, so WPF would not requery on its
        /// own. This forces every CanExecute handler above to run again and refresh its tooltips.
        /// </summary>
        private void connectedStatusTimer_Tick(object sender, EventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
            SetConnectedStatusAvailability();
        }


        /// <summary>
        /// General purpose, repeating timer, used  to manage things
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statusBarTimeIncrememter_Tick(object sender, EventArgs e)
        {
            // Between the once-per-minute time queries, the shown device time is advanced locally
            // by one second per tick.
            c9b02d0d951b4d927684c74b2ba6f8243 = c9b02d0d951b4d927684c74b2ba6f8243.AddSeconds(1);  //Updates once per second i.e. seconds part advances at 1hz
            c360afb441a64fca86438222907ec01ca += 1;
            c3f5410e6d7b6b0095c986ec90f7996a3 += 1;
            // Operational state is polled every 10 ticks. The counter is reset only when a poll is
            // actually sent. While the device is not ready, busy or lacks the poll, the counter
            // stays at 10 or more and the poll is retried on the next tick that allows it.
            if (c3f5410e6d7b6b0095c986ec90f7996a3 >= 10)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        if (HelperSupportedPolls.IsPollSupported(Session.ConnectedRtu, HelperSupportedPolls.PollType.OperationalState))
                        {
                            // The counter is reset before the request, so the next poll waits a
                            // full 10 ticks whatever the result.
                            c3f5410e6d7b6b0095c986ec90f7996a3 = 0;
                            bool result = Session.OpGetOperationalState();
                            log.Debug("Timer triggering re-query of rtu operational state");
                        }
                    }
                }
            }


            // Same retry pattern as the state poll: the time query is retried every tick from 60
            // onward until the device is ready and idle.
            if (c360afb441a64fca86438222907ec01ca >= 60)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        // Reset only when the query is issued, so a busy period delays the query
                        // rather than skipping it.
                        c360afb441a64fca86438222907ec01ca = 0;   //Try this at least once per minute
                        bool result = Session.OpGetTimeLong();
                        log.Debug("Timer triggering re-query of rtu time");
                    }
                }
            }
        }


        /// <summary>
        /// Note timer fires off id query request
        /// After giving a small amound of time for the comms to flush
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _waitForQueryIdFlush_Tick(object sender, EventArgs e)
        {
            //Fires once off to allow comms to flush
            ca07a19304ad7ba001799b8674c491b2d = true;
            // The flag is set before OpQueryAll is issued.
            log.Debug("Comms flush timer ticked => allowing queryid command from comms port");

            bool result = c7e3d61e6b016bf79580a1b77bd1f8a52.OpQueryAll();

            // Stopping the timer makes this a one-shot. Without it, OpQueryAll would be issued
            // again on every interval.
            cf07575c901a07f2762933af26586541d.Stop();
        }

        /// <summary>
        /// Handles the timer event associated with queries form the instrument or updates when disconnected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceQueryTimer_Tick(object sender, EventArgs e)
        {
            log.Debug("Device query timer ticked");
            // Refreshes command availability as soon as the query stage starts.
            CommandManager.InvalidateRequerySuggested();
            if (TalnoVelConnected)
            {
                // The ID query starts only when a connected RTU object exists and nothing else is
                // running. Otherwise the connection warning is shown.
                if (c7e3d61e6b016bf79580a1b77bd1f8a52.ConnectedRtu != null && !Session.OperationInProgress)
                {
                    // The status text follows the first flag that is set, in the order units,
                    // device config, app settings.
                    if (c0efe42f518c19ea0bfa10a1dbb637960)
                        c7958baa188f10c5c9c40f0aa8a318a6f.Text = "Validating device units.";
                    else if (cf1ee9956059d9c1aff8ed680db10f800)
                        c7958baa188f10c5c9c40f0aa8a318a6f.Text = "Validating device config.";
                    else
                        c7958baa188f10c5c9c40f0aa8a318a6f.Text = "Validating app settings.";
                    // The progress bar is indeterminate because the query's duration is not known
                    // in advance.
                    c751529e13d372071113ffb0bd6da93cf.IsIndeterminate = true;
                    // Result ignored; progress of the query is tracked elsewhere.
                    bool result = Session.OpQueryId();   //This is the initial heading where we connect to instrument and try to synch settings
                }
                else
                {
                    log.Error("Connection query timer fired with device connected but char string emtpty.");
                    MessageBox.Show("Solmevex could not connnect to Note Medina instrument.\r\nPlease check connections and restart " + AppHelper.GetAppHelper().Product + ".",
                                    AppHelper.GetAppHelper().Product + " - Connection error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // Reached when the timer fires and no instrument is connected at all.
                log.Error("Connection query timer fired when device disconnected.");
                MessageBoxResult result = MessageBox.Show("Solmevex can not connnect to any Note Medina motors.\r\nPlease connect motor or restart at a later stage.",
                                                          AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // Stopped on every path, including both warning paths, so each start of this timer
            // yields at most one query or one warning.
            DeviceQueryTimer.Stop();
        }
        #endregion
    }
}
