/*
 * Handles the main window's tool, help and license commands and sets up log4net logging. The RTU
 * reset and eject commands act only when the TalnoVel RTU is connected and ready and no session
 * operation is running, and both disconnect the RTU. Modeless tool windows are toggled by reading
 * the check state of their menu item and, where there is one, their toolbar button after the
 * click: a window is created and shown when checked and absent, and closed with its field cleared
 * when unchecked and present. ConfigureLogging attaches a size-rolling file appender to the root
 * logger and then applies the stored level through SetLoggingLevel, and the view-log command later
 * finds that appender to open its file. The CanExecute handlers enable commands by the routed
 * source's type and, for some commands, by configuration validity or the Pro license.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;
using PointCommon;
using LogicNP.CryptoLicensing;
using Medina;
using System.ComponentModel;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Core;
using log4net.Layout;

namespace Solmevex
{
    public partial class WindowMain
    {
        /// <summary>
        /// Asks for confirmation first, with a stronger warning while the RTU is logging, and only
        /// then checks readiness, so a user who confirms can still get the not-ready error at the
        /// end.
        /// </summary>
        public void ExecutedResetRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            string question = "Are you sure you want to reset the RTU?";
            // Session.ConnectedRtu must be a non-null TalnoVelRtu here, because this cast runs
            // before any readiness check.
            if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == OperationalState.Logging)
            {
                question = "The RTU is currently logging. Are you sure you want to reset the RTU?";
            }
            // Only an explicit No stops here; Yes falls through to the readiness check.
            if (MessageBox.Show(question, AppHelper.GetAppHelper().Product + " - Reset RTU", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            if (TalnoVelConnectedAndReady && !Session.OperationInProgress)
            {
                bool resetOk = Session.OpResetRTU();
                // Disconnection happens whatever OpResetRTU returned, so after a failed reset the
                // RTU is disconnected as well and the error is reported afterwards.
                DisconnectRtu();
                if (resetOk)
                {
                    // The busy and exit flags are cleared only on a successful reset.
                    _IsDevicesBusy = false;
                    _ExitAll = false;
                    log.Debug("Reset RTU command completed");
                    return;
                }
                MessageBoxResult result = MessageBox.Show("The RTU could not be reset.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("Reset RTU command failed");
                return;
            }
            // Reached when TalnoVelConnectedAndReady is false or a session operation is running;
            // nothing was reset or disconnected.
            MessageBox.Show("The RTU is not ready or an operation is in progress.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
            log.Error("RTU not ready or operation in progress");
        }

        /// <summary>
        /// Ejecting is just a disconnect, done only when ready and idle; otherwise the command does
        /// nothing and shows no message.
        /// </summary>
        private void ExecutedEjectRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (TalnoVelConnectedAndReady && !Session.OperationInProgress)
            {
                DisconnectRtu();
                log.Debug("Eject RTU command completed");
            }
        }

        /// <summary>
        /// The open test uses OR, so either the menu item or the toolbar button being checked opens
        /// the window, and both are then forced checked to stay in step. For example, if the window
        /// is open and the user clicks the button to uncheck it while the menu item is still
        /// checked, the first test fails because the window exists, and the second passes because
        /// the button is false, so the window closes and both controls are unchecked.
        /// </summary>
        private void ExecutedMonitorPointsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if ((menuItemTDataMonitor.IsChecked || buttonDataMonitor.IsChecked == true) && MonitorWindow == null)
            {
                menuItemTDataMonitor.IsChecked = true;
                buttonDataMonitor.IsChecked = true;
                MonitorWindow = new WindowMonitor();
                // Runs once MonitorWindow has been assigned and before the window is shown.
                UpdateChildWindows();
                MonitorWindow.ShowInTaskbar = true;
                MonitorWindow.Owner = this;
                MonitorWindow.Show();
                // The Closing handler is attached only after Show, once per newly created window.
                MonitorWindow.Closing += new CancelEventHandler(monitorWindow_Closing);
            }
            else if ((!menuItemTDataMonitor.IsChecked || buttonDataMonitor.IsChecked == false) && MonitorWindow != null)
            {
                menuItemTDataMonitor.IsChecked = false;
                buttonDataMonitor.IsChecked = false;
                MonitorWindow.Close();
                MonitorWindow = null;
            }
        }

        /// <summary>
        /// Same toggle as the data monitor, driven by the SMS monitor menu item and button, without
        /// calling UpdateChildWindows.
        /// </summary>
        private void ExecutedCallProgressCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if ((menuItemSmsMonitor.IsChecked || buttonSmsMonitor.IsChecked == true) && CallProgressWindow == null)
            {
                menuItemSmsMonitor.IsChecked = true;
                buttonSmsMonitor.IsChecked = true;
                CallProgressWindow = new WindowCallProgress();
                CallProgressWindow.ShowInTaskbar = true;
                CallProgressWindow.Owner = this;
                CallProgressWindow.Show();
                CallProgressWindow.Closing += new CancelEventHandler(callProgressWindow_Closing);
            }
            else if ((!menuItemSmsMonitor.IsChecked || buttonSmsMonitor.IsChecked == false) && CallProgressWindow != null)
            {
                menuItemSmsMonitor.IsChecked = false;
                buttonSmsMonitor.IsChecked = false;
                CallProgressWindow.Close();
                CallProgressWindow = null;
            }
        }

        /// <summary>
        /// Toggled by the menu item alone, as there is no toolbar button for this window.
        /// </summary>
        private void ExecutedUploadTrendsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (menuItemMedinaUploadTrends.IsChecked && uploadTrendsWindow == null)
            {
                menuItemMedinaUploadTrends.IsChecked = true;
                uploadTrendsWindow = new WindowUploadTrends();
                UpdateChildWindows();
                uploadTrendsWindow.ShowInTaskbar = true;
                uploadTrendsWindow.Owner = this;
                uploadTrendsWindow.Show();
                uploadTrendsWindow.Closing += new CancelEventHandler(uploadTrendsWindow_Closing);
                return;
            }
            if (!menuItemMedinaUploadTrends.IsChecked && uploadTrendsWindow != null)
            {
                menuItemMedinaUploadTrends.IsChecked = false;
                uploadTrendsWindow.Close();
                uploadTrendsWindow = null;
            }
        }

        /// <summary>
        /// Unlike the other toggles, this opens the window whenever none exists, whatever the menu
        /// item's state, and marks the item checked. When the window exists it closes only if the
        /// item is now unchecked; a checked item leaves it open.
        /// </summary>
        private void ExecutedPointsListSummaryCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (pointsListSummaryWindow == null)
            {
                pointsListSummaryWindow = new WindowPointsListSummary();
                pointsListSummaryWindow.ShowInTaskbar = true;
                pointsListSummaryWindow.Owner = this;
                pointsListSummaryWindow.Show();
                menuItemMedinaPortsSummary.IsChecked = true;
                pointsListSummaryWindow.Closing += new CancelEventHandler(pointsListSummaryWindow_Closing);
                return;
            }
            if (!menuItemMedinaPortsSummary.IsChecked)
            {
                pointsListSummaryWindow.Close();
                pointsListSummaryWindow = null;
            }
        }

        /// <summary>
        /// A new modal options dialog is built each time and receives this window; the call blocks
        /// until the dialog closes.
        /// </summary>
        private void ExecutedMenuOptionsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowOptions optionsWindow = new WindowOptions(this);
            optionsWindow.ShowInTaskbar = true;
            optionsWindow.Owner = this;
            optionsWindow.ShowDialog();
        }

        private void ExecutedMenuBatteryLifeCalculatorCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if ((menuItemBatteryCalculator.IsChecked || buttonBatteryLife.IsChecked == true) && batteryLifeWindow == null)
            {
                menuItemBatteryCalculator.IsChecked = true;
                buttonBatteryLife.IsChecked = true;
                // The calculator is given the PointConfig as it stands when the window opens.
                batteryLifeWindow = new WindowBatteryLifeCalculator(PointConfig);
                batteryLifeWindow.ShowInTaskbar = true;
                batteryLifeWindow.Owner = this;
                batteryLifeWindow.Show();
                batteryLifeWindow.Closing += new CancelEventHandler(batteryLifeWindow_Closing);
            }
            else if ((!menuItemBatteryCalculator.IsChecked || buttonBatteryLife.IsChecked == false) && batteryLifeWindow != null)
            {
                menuItemBatteryCalculator.IsChecked = false;
                buttonBatteryLife.IsChecked = false;
                batteryLifeWindow.Close();
                batteryLifeWindow = null;
            }
        }

        /// <summary>
        /// Opens the file of the first RollingFileAppender on the root logger with the shell's
        /// default program for that file. Any failure, including the repository not being a log4net
        /// Hierarchy, is shown to the user and logged.
        /// </summary>
        private void ExecutedMenuViewLogFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            string logFile = null;
            try
            {
                foreach (IAppender appender in ((Hierarchy)LogManager.GetRepository()).Root.Appenders)
                {
                    RollingFileAppender rollingAppender = appender as RollingFileAppender;
                    if (rollingAppender != null)
                    {
                        if (logFile == null)
                        {
                            logFile = rollingAppender.File;
                        }
                        else
                        {
                            // Logged once for each extra rolling appender; only the first one's
                            // file is opened.
                            log.Warn("More than one rolling file appender found, using the first one");
                        }
                    }
                }
                if (logFile == null)
                {
                    log.Error("No rolling file appender found for the log file");
                    MessageBox.Show("No log file is configured.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // UseShellExecute lets the operating system choose the program from the file's
                    // extension rather than running the log file itself.
                    Process.Start(new ProcessStartInfo(logFile) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                MessageBoxResult result = MessageBox.Show("Unable to open the log file." + Environment.NewLine + ex.Message, AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("Unable to open the log file");
                log.Error("Message: " + ex.Message);
                log.Error("Details: " + ex.ToString());
            }
        }

        /// <summary>
        /// Logs to a rolling file in the user app data folder, through an appender on the root
        /// logger, at the level named in logLevel.
        /// </summary>
        private void ConfigureLogging()
        {
            RollingFileAppender appender = new RollingFileAppender();
            // The path is built by plain concatenation, so the app data path must already end with
            // a separator for the file to land inside that folder.
            appender.File = App.GetUserAppDataPath() + AppHelper.GetAppHelper().Product + ".log";
            appender.AppendToFile = true;
            // Size rolling: when the file passes 1MB it is rolled over, keeping up to five
            // backups, so at most six files of about 1MB each exist. StaticLogFileName keeps the
            // current file under the same name.
            appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            appender.MaxSizeRollBackups = 5;
            appender.MaximumFileSize = "1MB";
            appender.StaticLogFileName = true;
            PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            // log4net options such as the pattern take effect only after ActivateOptions, so the
            // layout is activated before it is assigned and the appender after all its settings.
            layout.ActivateOptions();
            appender.Layout = layout;
            appender.ActivateOptions();
            // Attaches the appender to the root logger, so every logger in the repository writes
            // through it.
            log4net.Config.BasicConfigurator.Configure(appender);

            // Applies the level held in logLevel and writes the change to the log as a set rather
            // than a restore.
            SetLoggingLevel(logLevel, true, false);
        }

        /// <summary>
        /// Name of the logging level in force: Default, Debug, Information, Warning or Error.
        /// </summary>
        public string GetLoggingLevel()
        {
            // Returns whatever name was last passed to SetLoggingLevel, which may be a name the
            // switch did not recognise.
            return logLevel;
        }

        /// <summary>
        /// Sets the root logger to the named level. An unknown name counts as Default, which is
        /// Information. logChange writes the change to the log, as a restore when restored is set.
        /// </summary>
        public void SetLoggingLevel(string levelName, bool logChange, bool restored = false)
        {
            Level level;
            // Only Debug, Warning and Error are matched; Default, Information and any other name
            // fall to Info. For example, "Verbose" gives the Info level, but logLevel still stores
            // "Verbose".
            switch (levelName)
            {
                case "Debug":
                    level = Level.Debug;
                    break;
                case "Warning":
                    level = Level.Warn;
                    break;
                case "Error":
                    level = Level.Error;
                    break;
                default:
                    level = Level.Info;
                    break;
            }
            if (logChange)
            {
                // Written at Info before the root level changes, so it appears only if the old
                // level allows Info: changing from Debug to Error logs it, while changing from
                // Error to Debug does not.
                log.Info("Logging level " + (restored ? "restored" : "set") + " to " + levelName);
            }
            // Stores the name as given, not the matched level, so GetLoggingLevel returns the
            // caller's string.
            logLevel = levelName;
            ((Hierarchy)LogManager.GetRepository()).Root.Level = level;
            ((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
        }

        /// <summary>
        /// If ExceptionObject is not an Exception, the as-casts give null: the fatal entry has no
        /// exception attached, and the message box text ends after the newline.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            log.Fatal("Unhandled exception", e.ExceptionObject as Exception);
            MessageBox.Show("An unexpected error occurred." + Environment.NewLine + (e.ExceptionObject as Exception)?.Message, AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void ExecutedHelpCommand(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Opens the help topic keyed "MainWindow"; any exception from the help provider is
                // shown and logged below.
                HelpProvider.ShowHelpTopic("MainWindow");
            }
            catch (Exception ex)
            {
                MessageBoxResult result = MessageBox.Show("Unable to show help." + Environment.NewLine + ex.Message, AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("Unable to show help");
                log.Error("Message: " + ex.Message);
                log.Error("Details: " + ex.ToString());
            }
        }

        private void ExecutedMenuUpgradeToProCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The machine code identifies this computer to the license request dialog.
            string machineCode = license.GetLocalMachineCodeAsString();
            // Convert.ToInt32 turns true into 1, so this simply tests that the machine code is not
            // empty.
            if ((Convert.ToInt32((machineCode.Length > 0))) == 1)
            {
                WindowRequestLicense licenseWindow = new WindowRequestLicense(machineCode, license);
                licenseWindow.ShowInTaskbar = true;
                licenseWindow.Owner = this;
                licenseWindow.ShowDialog();
            }
            else
            {
                MessageBoxResult result;
                log.Error("SYSTEM ERROR: Pro License: no machine code available");
                result = MessageBox.Show("System error: license/machine code unavailable.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ExecutedMenuEnterLicenseKeyCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowEnterLicenseKey keyWindow = new WindowEnterLicenseKey();
            keyWindow.ShowInTaskbar = true;
            keyWindow.Owner = this;
            keyWindow.ShowDialog();
            // DialogResult is a nullable bool; true converts to 1, while false or an unset result
            // gives 0, so only a confirmed dialog goes on.
            if ((Convert.ToInt32(keyWindow.DialogResult)) == 1)
            {
                MessageBoxResult result;
                // The key is read back from the LicenseKey setting, not from the dialog, before
                // Status is checked.
                license.LicenseCode = Solmevex.Properties.Settings.Default.LicenseKey;
                if (license.Status == LicenseStatus.Valid)
                {
                    result = MessageBox.Show("A valid license key was entered.", AppHelper.GetAppHelper().Product + " - License", MessageBoxButton.OK, MessageBoxImage.Information);
                    log.Info("Valid license key found");
                    // A valid key clears the suppressed-warning flag and saves the settings at
                    // once.
                    Solmevex.Properties.Settings.Default.DoNotShowLicenseWarning = false;
                    Solmevex.Properties.Settings.Default.Save();
                }
                else
                {
                    result = MessageBox.Show("Invalid license key: " + license.Status.ToString(), AppHelper.GetAppHelper().Product + " - License", MessageBoxButton.OK, MessageBoxImage.Error);
                    log.Error("Invalid license key found: " + license.Status.ToString());
                }
            }
        }

        private void ExecutedAboutCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowAbout aboutWindow = new WindowAbout(this, license);
            aboutWindow.ShowInTaskbar = true;
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// Enables the command when the routed source is a Control or a ContentPresenter. For any
        /// other source CanExecute keeps its incoming value, which WPF starts as false.
        /// </summary>
        private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if ((Convert.ToInt32((e.Source is Control))) == 1)
            {
                if ((Convert.ToInt32((e.Source is Control))) == 1)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if ((Convert.ToInt32((e.Source is ContentPresenter))) == 1)
            {
                if ((Convert.ToInt32((e.Source is ContentPresenter))) == 1)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Adds a configuration check to the source-type test and sets the save and export tooltips
        /// on every query, so a disabled item explains why. The tooltips change whenever any
        /// command using this handler is queried.
        /// </summary>
        private void CanExecuteCommandValidConfig(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommand(sender, e);
            if ((Convert.ToInt32((e.CanExecute))) == 1)
            {
                // Validator.IsValid is run against the whole window on each CanExecute query.
                if ((Convert.ToInt32(Validator.IsValid(this))) == 1)
                {
                    e.CanExecute = true;

                    this.menuItemSave.ToolTip = null;
                    this.menuItemSaveAs.ToolTip = null;
                    this.menuItemExportAsPak.ToolTip = null;
                    this.menuItemExportWitsPack.ToolTip = null;
                    this.buttonSave.ToolTip = null;
                }
                else
                {
                    e.CanExecute = false;

                    this.menuItemSave.ToolTip = "The configuration is not valid";
                    this.menuItemSaveAs.ToolTip = "The configuration is not valid";
                    this.menuItemExportAsPak.ToolTip = "The configuration is not valid";
                    this.menuItemExportWitsPack.ToolTip = "The configuration is not valid";
                    this.buttonSave.ToolTip = "The configuration is not valid";
                }
            }
            else
            {
                // A source of the wrong type also gets the invalid-configuration tooltips,
                // although the configuration itself was not checked.
                e.CanExecute = false;

                this.menuItemSave.ToolTip = "The configuration is not valid";
                this.menuItemSaveAs.ToolTip = "The configuration is not valid";
                this.menuItemExportAsPak.ToolTip = "The configuration is not valid";
                this.menuItemExportWitsPack.ToolTip = "The configuration is not valid";
                this.buttonSave.ToolTip = "The configuration is not valid";
            }
        }

        /// <summary>
        /// Uses the same source-type test as CanExecuteCommand, but the result is the license
        /// check, made again on each query. For other sources CanExecute keeps its incoming value.
        /// </summary>
        private void CanExecuteCommandProLicense(object sender, CanExecuteRoutedEventArgs e)
        {
            if ((Convert.ToInt32((e.Source is Control))) == 1)
            {
                if ((Convert.ToInt32((e.Source is Control))) == 1)
                {
                    e.CanExecute = CryptoLicense_IsValid(license);
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else if ((Convert.ToInt32((e.Source is ContentPresenter))) == 1)
            {
                if ((Convert.ToInt32((e.Source is ContentPresenter))) == 1)
                {
                    e.CanExecute = CryptoLicense_IsValid(license);
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }
    }
}
