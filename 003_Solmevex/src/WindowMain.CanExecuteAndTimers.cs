/*
 * Part of the main window: WPF CanExecute handlers that decide whether routed commands are
 * enabled, plus the tick handlers of the window's timers. The handlers are layered.
 * CanExecuteCommand is narrowed by CanExecuteCommandConnected, and most of the others call that
 * first, so each layer can only turn a true into false. Many handlers also set tooltips on menu
 * items and buttons, so every requery rewrites those tooltips to explain why a command is off. The
 * connection and device-query timers call CommandManager.InvalidateRequerySuggested to force that
 * requery. The status-bar timer advances the displayed device time and polls the device state and
 * clock, while the flush and device-query timers stop themselves after firing once.
 */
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
        /// Enabled only when the device is connected and ready, no operation is running, the
        /// command source is a Control or ContentPresenter, and the license field's status is
        /// Valid. Tooltips are touched only once the connection and idle checks pass, so while
        /// disconnected or busy they keep whatever text they last had.
        /// </summary>
        private void CanExecuteCommandProLicenseRtuConnected(object sender, CanExecuteRoutedEventArgs e)
        {
            // Connection and idle state are tested before the license, so a missing license is
            // never reported while the device is unavailable.
            if (!TalnoVelConnectedAndReady || Session.OperationInProgress)
                e.CanExecute = false;
            else
            {
                // ContentPresenter derives from FrameworkElement rather than Control, so it needs
                // its own branch; both branches give identical results and tooltips.
                if (e.Source is Control)
                {
                    // A Valid license clears the menu tooltips and gives the two buttons their
                    // normal descriptions.
                    if (license.Status == LicenseStatus.Valid)
                    {
                        e.CanExecute = true;
                        menuItemBatteryCalculator.ToolTip = null;
                        menuItemSmsMonitor.ToolTip = null;
                        buttonBatteryLife.ToolTip = "WITS0 configuration.";
                        buttonSmsMonitor.ToolTip = "Configure FTP client.";
                    }
                    else
                    {
                        // Any status other than Valid disables the command and puts the
                        // Pro-license message on all four elements.
                        e.CanExecute = false;
                        menuItemBatteryCalculator.ToolTip = "Wits config requires Pro license";
                        menuItemSmsMonitor.ToolTip = "Wits config requires Pro license";
                        buttonBatteryLife.ToolTip = "Wits config requires Pro license";
                        buttonSmsMonitor.ToolTip = "Wits config requires Pro license";
                    }
                }
                else if (e.Source is ContentPresenter)
                {
                    if (license.Status == LicenseStatus.Valid)
                    {
                        e.CanExecute = true;
                        menuItemBatteryCalculator.ToolTip = null;
                        menuItemSmsMonitor.ToolTip = null;
                        buttonBatteryLife.ToolTip = "WITS0 configuration.";
                        buttonSmsMonitor.ToolTip = "Configure FTP client.";
                    }
                    else
                    {
                        e.CanExecute = false;
                        menuItemBatteryCalculator.ToolTip = "Wits config requires Pro license";
                        menuItemSmsMonitor.ToolTip = "Wits config requires Pro license";
                        buttonBatteryLife.ToolTip = "Wits config requires Pro license";
                        buttonSmsMonitor.ToolTip = "Wits config requires Pro license";
                    }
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
        /// True only when the base check passes, the device is connected and ready, and
        /// Session.OperationInProgress is false.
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
        /// The checks run in a fixed order, and the first failure sets its tooltip and returns. The
        /// tooltip therefore always names the earliest failing reason. For example, when busy and
        /// also holding invalid values, only the busy message shows.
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
            // Any invalid value reported by Validator for this window blocks the download before
            // the hardware comparison runs.
            if (!Validator.IsValid(this))
            {
                e.CanExecute = false;
                DownloadFromNoteSetTooltips("A correct all invalid values first.");
                return;
            }
            // This is a substring test of the connected hardware type string against the
            // ColourToConfigure setting, not an equality test. For example, a setting of "X"
            // passes against a hardware type of "X-2".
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
                HelperSupportedFeatures.ConfigValid configValid = HelperSupportedFeatures.ConfigValidForConnectedRtu(Session.ConnectedRtu, PointConfig);
                // ConfigValid supplies its own tooltip text, and that text is shown unchanged when
                // the configuration is rejected.
                if (!configValid.Valid)
                {
                    e.CanExecute = false;
                    DownloadFromNoteSetTooltips(configValid.ToolTip);
                    return;
                }
            }

            // Reached only after every check has passed. The menu tooltip is cleared and the
            // button gets its descriptive text back.
            e.CanExecute = true;
            menuItemDownloadFile.ToolTip = null;
            buttonDownloadFile.ToolTip = "Clone master settings and download to the connected instrument.";
        }

        /// <summary>
        /// Set the tooltips for the clone and download command
        /// </summary>
        /// <param name="tooltip"></param>
        private void DownloadFromNoteSetTooltips(string tooltip)
        {
            // The menu item and the button always receive the same text, so both show the same
            // reason.
            menuItemDownloadFile.ToolTip = tooltip;
            buttonDownloadFile.ToolTip = tooltip;
        }

        /// <summary>
        /// Adds two conditions to the connected check: no operation in progress and RtuAsleep
        /// false. Any failed condition gives false.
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
        /// The reverse of the awake rule: calibration is enabled only while the device is asleep.
        /// canExecute starts false, so every other path disables the command.
        /// </summary>
        private void CanExecuteCommandCalibrateSubmersion(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            bool canExecute = false;
            // The tooltip is cleared first, so the awake message appears only when the device is
            // connected and idle but awake.
            menuItemSubmersionCalibration.ToolTip = null;
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (RtuAsleep)
                        canExecute = true;
                    else
                        menuItemSubmersionCalibration.ToolTip = "Device can not be awake in service mode.";
                }
            }
            e.CanExecute = canExecute;
        }


        /// <summary>
        /// On top of the awake and idle rule, Suspend is enabled only when the operational state
        /// equals OperationalState.Running. The cast requires ConnectedRtu to be a TalnoVelRtu; any
        /// other type throws InvalidCastException.
        /// </summary>
        private void CanExecuteSuspendCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandNoOperationAndNotAsleep(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == OperationalState.Running)       //Can sleep if the suspend is idle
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
        /// Resume needs the state to equal OperationalState.Sleeping. Suspend needs Running, so one state
        /// value never enables both commands at once.
        /// </summary>
        private void CanExecuteResumeCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandNoOperationAndNotAsleep(sender, e);
            if (e.CanExecute)
            {
                if (!Session.OperationInProgress)
                {
                    if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == OperationalState.Sleeping)         //Can awaken if the suspend is asleep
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
        /// Requires connected, idle and awake, with ConnectedRtuStack equal to RtuStackMedina. Only
        /// the wrong-stack case gets an explanatory tooltip; every other failure clears it.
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
                            menuItemUploadMedinaDiags.ToolTip = null;
                        }
                        else
                        {
                            e.CanExecute = false;
                            // Shown only when the device is connected, idle and awake but running
                            // another stack.
                            menuItemUploadMedinaDiags.ToolTip = "Configuring becomes available when conencted instrument is in Medina mode.";
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                        menuItemUploadMedinaDiags.ToolTip = null;
                    }
                }
                else
                {
                    e.CanExecute = false;
                    menuItemUploadMedinaDiags.ToolTip = null;
                }
            }
            else
            {
                e.CanExecute = false;
                menuItemUploadMedinaDiags.ToolTip = null;
            }
        }


        /// <summary>
        /// Follows the same chain as the Medina handler but requires RtuStackTrends. Both menu
        /// items get the same tooltip, and it explains only a stack mismatch.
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
                            menuItemSetRtuTime.ToolTip = null;
                            menuItemUpdatePemFile.ToolTip = null;
                        }
                        else
                        {
                            // Every earlier failure below clears both tooltips, so this text
                            // appears only for the wrong stack.
                            e.CanExecute = false;
                            menuItemSetRtuTime.ToolTip = "Configuring ftp client becomes enabled when connected instrument is in standalone mode." +
                                                            "If instrument is connected over ftp change stack mode to standalone.";
                            menuItemUpdatePemFile.ToolTip = "Configuring ftp client becomes enabled when connected instrument is in standalone mode." +
                                            "If instrument is connected over ftp change stack mode to standalone.";
                        }
                    }
                    else
                    {
                        e.CanExecute = false;
                        menuItemSetRtuTime.ToolTip = null;
                        menuItemUpdatePemFile.ToolTip = null;
                    }
                }
                else
                {
                    e.CanExecute = false;
                    menuItemSetRtuTime.ToolTip = null;
                    menuItemUpdatePemFile.ToolTip = null;
                }
            }
            else
            {
                e.CanExecute = false;
                menuItemSetRtuTime.ToolTip = null;
                menuItemUpdatePemFile.ToolTip = null;
            }
        }


        /// <summary>
        /// This tests the Stack of the configuration being edited, not ConnectedRtuStack, and it
        /// builds on CanExecuteCommandValidConfig rather than the connected check. The timers ask
        /// for it before the start-up dialog has made a configuration, so none yet counts as not
        /// standalone.
        /// </summary>
        private void CanExecuteCommandWitsConfig(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandValidConfig(sender, e);
            if (e.CanExecute)
            {
                if (PointConfig != null && PointConfig.Stack == StackType.RtuStackTrends)
                {
                    e.CanExecute = true;
                    menuItemExportWitsPack.ToolTip = null;
                }
                else
                {
                    e.CanExecute = false;
                    menuItemExportWitsPack.ToolTip = "Wits configuring can only done with instrument in standalone mode!";
                }
            }
            else
            {
                // The tooltip is cleared when the base validity check fails, so the standalone
                // message shows only for a valid configuration with the wrong stack.
                e.CanExecute = false;
                menuItemExportWitsPack.ToolTip = null;
            }
        }

        /// <summary>
        /// Needs only the connected check and a connected stack of RtuStackTrends or
        /// RtuStackMedina. Unlike the other handlers it ignores OperationInProgress and RtuAsleep
        /// when the stack matches.
        /// </summary>
        private void CanExecuteUploadTrendsCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommandConnected(sender, e);
            if (e.CanExecute)
            {
                if (ConnectedRtuStack == StackType.RtuStackTrends || ConnectedRtuStack == StackType.RtuStackMedina)
                {
                    e.CanExecute = true;
                    menuItemMedinaUploadTrends.ToolTip = null;
                }
                else
                {
                    // Both branches set the same value and the same tooltip, so the sleep state
                    // does not change the outcome here.
                    if (RtuAsleep)
                    {
                        e.CanExecute = false;
                        menuItemMedinaUploadTrends.ToolTip = "Instrument must be awake in Medina mode.";
                    }
                    else
                    {
                        e.CanExecute = false;
                        menuItemMedinaUploadTrends.ToolTip = "Instrument must be awake in Medina mode.";
                    }
                }
            }
            else
            {
                e.CanExecute = false;
                menuItemMedinaUploadTrends.ToolTip = null;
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
            // Sets the Pro-license tooltips from the given license's status and returns true only
            // for Valid. It covers more elements than the CanExecute handler:
            // menuItemMedinaPortsSummary and the console item of the hosted tab set are included.
            // It also runs regardless of connection.
            if (license.Status == LicenseStatus.Valid)
            {
                menuItemBatteryCalculator.ToolTip = null;
                menuItemSmsMonitor.ToolTip = null;
                buttonBatteryLife.ToolTip = "WITS0 configuration.";
                buttonSmsMonitor.ToolTip = "Configure FTP client.";
                menuItemMedinaPortsSummary.ToolTip = null;
                // Only the tab type currently hosted in tabControlTop is updated. Content of any
                // other type leaves its console tooltip unchanged.
                if (tabControlTop.Content is TabSetDnp3)
                    (tabControlTop.Content as TabSetDnp3).MenuItemViewConsole.ToolTip = null;
                else if (tabControlTop.Content is TabSetWits)
                    (tabControlTop.Content as TabSetWits).MenuItemViewConsole.ToolTip = null;
                else if (tabControlTop.Content is TabSetFtp)
                    (tabControlTop.Content as TabSetFtp).MenuItemViewConsole.ToolTip = null;
                return true;
            }
            else
            {
                menuItemBatteryCalculator.ToolTip = "Wits config requires Pro license";
                menuItemSmsMonitor.ToolTip = "Wits config requires Pro license";
                menuItemMedinaPortsSummary.ToolTip = "Wits config requires Pro license";
                buttonBatteryLife.ToolTip = "Wits config requires Pro license";
                buttonSmsMonitor.ToolTip = "Wits config requires Pro license";
                if (tabControlTop.Content is TabSetDnp3)
                    (tabControlTop.Content as TabSetDnp3).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                else if (tabControlTop.Content is TabSetWits)
                    (tabControlTop.Content as TabSetWits).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                else if (tabControlTop.Content is TabSetFtp)
                    (tabControlTop.Content as TabSetFtp).MenuItemViewConsole.ToolTip = "Wits config requires Pro license";
                return false;
            }
        }

        /// <summary>
        /// True only for a Valid licence; the Pro tooltips follow the result.
        /// </summary>
        private bool CryptoLicense_IsValid(CryptoLicense license)
        {
            return InternalSetTooltipsAndLicenses(license);
        }

        /// <summary>
        /// Shows the connection state as it stands each time the connection timer ticks.
        /// </summary>
        private void SetConnectedStatusAvailability()
        {
            UpdateConnectionIndicators();
        }

        /// <summary>
        /// Forces every routed command to re-run its CanExecute handler, and with it the tooltip
        /// updates, then refreshes the connection indicators.
        /// </summary>
        private void connectedStatusTimer_Tick(object sender, EventArgs e)
        {
            // WPF otherwise requeries mainly after input or focus changes. Without this call,
            // buttons could stay enabled or disabled after the connection changes with no user
            // action.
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
            // Each tick adds one second to the locally kept device time, so the status bar keeps
            // advancing between real time queries.
            LastRtuTime = LastRtuTime.AddSeconds(1);  //Updates once per second i.e. seconds part advances at 1hz
            _TimeQueryTicks += 1;
            _StateQueryTicks += 1;
            // The counter is reset only when a poll is actually sent. While the device is busy,
            // unready or lacks the poll, the counter keeps growing past 10. The poll then goes out
            // on the first tick where all conditions hold, for example at tick 13 if the device
            // was busy on ticks 10 to 12.
            if (_StateQueryTicks >= 10)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        // Devices that do not support the operational-state poll are never polled,
                        // and for them the counter is never reset.
                        if (HelperSupportedPolls.IsPollSupported(Session.ConnectedRtu, HelperSupportedPolls.PollType.OperationalState))
                        {
                            _StateQueryTicks = 0;
                            bool result = Session.OpGetOperationalState();
                            log.Debug("Timer triggering re-query of rtu operational state");
                        }
                    }
                }
            }


            // Works the same way with a 60-tick threshold. No poll-support test applies here, so
            // the time is requested whenever the device is connected, ready and idle.
            if (_TimeQueryTicks >= 60)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        _TimeQueryTicks = 0;   //Try this at least once per minute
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
            _IsHandlingRequestInterval = true;
            log.Debug("Comms flush timer ticked => allowing queryid command from comms port");

            // Requests a full query through Session after the flag is set. The flag is set before
            // the call so it is already true while the query is handled.
            bool result = Session.OpQueryAll();

            // Stopping here makes the timer fire once; it must be started again for another query.
            _waitForQueryIdFlush.Stop();
        }

        /// <summary>
        /// Handles the timer event associated with queries form the instrument or updates when disconnected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceQueryTimer_Tick(object sender, EventArgs e)
        {
            // Invalidating first lets the commands re-evaluate against the connection state this
            // tick acts on.
            log.Debug("Device query timer ticked");
            CommandManager.InvalidateRequerySuggested();
            if (TalnoVelConnected)
            {
                if (Session.ConnectedRtu != null && !Session.OperationInProgress)
                {
                    // The firmware flag is tested first, so if both download flags are set, the
                    // firmware message wins.
                    if (_IsFirmwareDownload)
                        statusTextBlock.Text = "Validating device units.";
                    else if (_IsConfigDownload)
                        statusTextBlock.Text = "Validating device config.";
                    else
                        statusTextBlock.Text = "Validating app settings.";
                    operationProgress.IsIndeterminate = true;
                    // Starts the identity query that begins synchronising with the connected
                    // instrument. The bar stays indeterminate while it runs.
                    bool result = Session.OpQueryId();   //This is the initial heading where we connect to instrument and try to synch settings
                }
                else
                {
                    // Covers a connected device with no ConnectedRtu object and also a connected
                    // device with an operation already running. Both cases show the same
                    // connection-error box.
                    log.Error("Connection query timer fired with device connected but char string emtpty.");
                    MessageBox.Show("Solmevex could not connnect to Note Medina instrument.\r\nPlease check connections and restart " + AppHelper.GetAppHelper().Product + ".",
                                    AppHelper.GetAppHelper().Product + " - Connection error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // With no device connected the user is warned, and the timer is still stopped
                // below.
                log.Error("Connection query timer fired when device disconnected.");
                MessageBoxResult result = MessageBox.Show("Solmevex can not connnect to any Note Medina motors.\r\nPlease connect motor or restart at a later stage.",
                                                          AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // Every branch reaches this line, so the timer is always one-shot and needs restarting
            // to query again.
            DeviceQueryTimer.Stop();
        }
        #endregion
    }
}
