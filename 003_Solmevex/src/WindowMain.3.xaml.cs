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
        public void ExecutedResetRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            string question = "Are you sure you want to reset the RTU?";
            // Session.ConnectedRtu must be a non-null TalnoVelRtu here, because this cast runs
            // before any readiness check.
            if (((TalnoVelRtu)Session.ConnectedRtu).OperationalState == RtuOperationalState.Logging)
            {
                question = "The RTU is currently logging. Are you sure you want to reset the RTU?";
            }
            // Answering No leaves the unit untouched. The readiness check comes only after this
            // question, so a Yes can still end in the not-ready message below.
            if (MessageBox.Show(question, AppHelper.GetAppHelper().Product + " - Reset RTU", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            if (TalnoVelConnectedAndReady && !Session.OperationInProgress)
            {
                // DisconnectRtu runs whether or not the reset worked, so a failed reset still
                // leaves the unit disconnected before the error box appears.
                bool resetOk = Session.OpResetRTU();
                DisconnectRtu();
                if (resetOk)
                {
                    // Both flags are cleared only after a successful reset; on failure they keep
                    // their values.
                    ca3cbdbf4e2ce1edc45dd020577e9ede7 = false;
                    c0ad38547218ecf84c92fc62027805f6b = false;
                    log.Debug("Reset RTU command completed");
                    return;
                }
                MessageBoxResult result = MessageBox.Show("The RTU could not be reset.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("Reset RTU command failed");
                return;
            }
            MessageBox.Show("The RTU is not ready or an operation is in progress.", AppHelper.GetAppHelper().Product + " - Error", MessageBoxButton.OK, MessageBoxImage.Error);
            log.Error("RTU not ready or operation in progress");
        }

        /// <summary>
        /// When the unit is not ready or busy, eject does nothing and shows no message.
        /// </summary>
        private void ExecutedEjectRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (TalnoVelConnectedAndReady && !Session.OperationInProgress)
            {
                DisconnectRtu();
                log.Debug("Eject RTU command completed");
            }
        }

        private void ExecutedMonitorPointsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The two check items mirror each other. Either one being checked opens the window,
            // and both are then forced to the same state. The second one's IsChecked is nullable:
            // null counts as unchecked here and as not false in the close test. A window is
            // created only when none is open, so repeated commands never stack windows.
            if ((c6b354c4daf8de619646e35b198fc8fc8.IsChecked || c15346d7eef5a450ff36e672051275d85.IsChecked == true) && MonitorWindow == null)
            {
                c6b354c4daf8de619646e35b198fc8fc8.IsChecked = true;
                c15346d7eef5a450ff36e672051275d85.IsChecked = true;
                MonitorWindow = new WindowMonitor();
                // UpdateChildWindows runs after the field is set, so it sees the new window, and
                // before Show.
                UpdateChildWindows();
                MonitorWindow.ShowInTaskbar = true;
                MonitorWindow.Owner = this;
                MonitorWindow.Show();
                // A close started from the window itself goes through monitorWindow_Closing, not
                // through the branch below.
                MonitorWindow.Closing += new CancelEventHandler(monitorWindow_Closing);
            }
            else if ((!c6b354c4daf8de619646e35b198fc8fc8.IsChecked || c15346d7eef5a450ff36e672051275d85.IsChecked == false) && MonitorWindow != null)
            {
                c6b354c4daf8de619646e35b198fc8fc8.IsChecked = false;
                c15346d7eef5a450ff36e672051275d85.IsChecked = false;
                MonitorWindow.Close();
                // Clearing the field lets the next command create a fresh window.
                MonitorWindow = null;
            }
        }

        private void ExecutedCallProgressCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if ((c4ed548aaa2d283ce43ce09d5e58090b7.IsChecked || cd7694fd1d41ecb9c2e9b7e9593771228.IsChecked == true) && CallProgressWindow == null)
            {
                c4ed548aaa2d283ce43ce09d5e58090b7.IsChecked = true;
                cd7694fd1d41ecb9c2e9b7e9593771228.IsChecked = true;
                CallProgressWindow = new WindowCallProgress();
                CallProgressWindow.ShowInTaskbar = true;
                CallProgressWindow.Owner = this;
                CallProgressWindow.Show();
                CallProgressWindow.Closing += new CancelEventHandler(callProgressWindow_Closing);
            }
            else if ((!c4ed548aaa2d283ce43ce09d5e58090b7.IsChecked || cd7694fd1d41ecb9c2e9b7e9593771228.IsChecked == false) && CallProgressWindow != null)
            {
                c4ed548aaa2d283ce43ce09d5e58090b7.IsChecked = false;
                cd7694fd1d41ecb9c2e9b7e9593771228.IsChecked = false;
                CallProgressWindow.Close();
                CallProgressWindow = null;
            }
        }

        private void ExecutedUploadTrendsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // This window has a single check item, so its state alone decides between opening and
            // closing.
            if (c45d1d0a4d36311d1bd93a989b7e5de69.IsChecked && c092867f0d556f73c07b747cb16040f8d == null)
            {
                c45d1d0a4d36311d1bd93a989b7e5de69.IsChecked = true;
                c092867f0d556f73c07b747cb16040f8d = new WindowUploadTrends();
                UpdateChildWindows();
                c092867f0d556f73c07b747cb16040f8d.ShowInTaskbar = true;
                c092867f0d556f73c07b747cb16040f8d.Owner = this;
                c092867f0d556f73c07b747cb16040f8d.Show();
                c092867f0d556f73c07b747cb16040f8d.Closing += new CancelEventHandler(uploadTrendsWindow_Closing);
                return;
            }
            if (!c45d1d0a4d36311d1bd93a989b7e5de69.IsChecked && c092867f0d556f73c07b747cb16040f8d != null)
            {
                c45d1d0a4d36311d1bd93a989b7e5de69.IsChecked = false;
                c092867f0d556f73c07b747cb16040f8d.Close();
                c092867f0d556f73c07b747cb16040f8d = null;
            }
        }

        private void ExecutedPointsListSummaryCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // This window opens whatever the check state is, and the item is ticked only after
            // Show. While it is open, the command closes it only if the item is unchecked; a
            // checked item leaves it open.
            if (c5215308647babd5ffaf1cd939aab70ce == null)
            {
                c5215308647babd5ffaf1cd939aab70ce = new WindowPointsListSummary();
                c5215308647babd5ffaf1cd939aab70ce.ShowInTaskbar = true;
                c5215308647babd5ffaf1cd939aab70ce.Owner = this;
                c5215308647babd5ffaf1cd939aab70ce.Show();
                cf92966536fe6ff7367e0fa7b04fcd8db.IsChecked = true;
                c5215308647babd5ffaf1cd939aab70ce.Closing += new CancelEventHandler(pointsListSummaryWindow_Closing);
                return;
            }
            if (!cf92966536fe6ff7367e0fa7b04fcd8db.IsChecked)
            {
                c5215308647babd5ffaf1cd939aab70ce.Close();
                c5215308647babd5ffaf1cd939aab70ce = null;
            }
        }

        private void ExecutedMenuOptionsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The options dialog is modal, so the main window is blocked until it closes.
            WindowOptions optionsWindow = new WindowOptions(this);
            optionsWindow.ShowInTaskbar = true;
            optionsWindow.Owner = this;
            optionsWindow.ShowDialog();
        }

        private void ExecutedMenuBatteryLifeCalculatorCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if ((c7cd2a552a6cd39d669d9e3a02acb2412.IsChecked || ca322cf71a3f20798cb11606f4f14e22a.IsChecked == true) && c1cc1eda2d80d58381283a8b61a97461c == null)
            {
                c7cd2a552a6cd39d669d9e3a02acb2412.IsChecked = true;
                ca322cf71a3f20798cb11606f4f14e22a.IsChecked = true;
                // The calculator receives PointConfig as it is when the window opens.
                c1cc1eda2d80d58381283a8b61a97461c = new WindowBatteryLifeCalculator(PointConfig);
                c1cc1eda2d80d58381283a8b61a97461c.ShowInTaskbar = true;
                c1cc1eda2d80d58381283a8b61a97461c.Owner = this;
                c1cc1eda2d80d58381283a8b61a97461c.Show();
                c1cc1eda2d80d58381283a8b61a97461c.Closing += new CancelEventHandler(batteryLifeWindow_Closing);
            }
            else if ((!c7cd2a552a6cd39d669d9e3a02acb2412.IsChecked || ca322cf71a3f20798cb11606f4f14e22a.IsChecked == false) && c1cc1eda2d80d58381283a8b61a97461c != null)
            {
                c7cd2a552a6cd39d669d9e3a02acb2412.IsChecked = false;
                ca322cf71a3f20798cb11606f4f14e22a.IsChecked = false;
                c1cc1eda2d80d58381283a8b61a97461c.Close();
                c1cc1eda2d80d58381283a8b61a97461c = null;
            }
        }

        private void ExecutedMenuViewLogFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            string logFile = null;
            try
            {
                // Only appenders on the root logger of the default log4net hierarchy are searched.
                // Appenders attached to other loggers are never found.
                foreach (IAppender appender in ((Hierarchy)LogManager.GetRepository()).Root.Appenders)
                {
                    RollingFileAppender rollingAppender = appender as RollingFileAppender;
                    if (rollingAppender != null)
                    {
                        // The first rolling file appender wins; any later ones are only logged.
                        if (logFile == null)
                        {
                            logFile = rollingAppender.File;
                        }
                        else
                        {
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
                    // Process.Start opens the file with the shell's associated program. A missing
                    // file or a missing association throws, and the catch below reports it.
                    Process.Start(logFile);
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

        private void ExecutedHelpCommand(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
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
            string machineCode = c2c4522c0157088c21efe282b99258b95.GetLocalMachineCodeAsString();
            // This is the same as machineCode.Length > 0; an empty machine code goes to the error
            // branch.
            if ((Convert.ToInt32((machineCode.Length > 0))) == 1)
            {
                WindowRequestLicense licenseWindow = new WindowRequestLicense(machineCode, c2c4522c0157088c21efe282b99258b95);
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
            // DialogResult is a nullable bool. Null and false both convert to 0, so only a dialog
            // closed with true reaches the key check.
            if ((Convert.ToInt32(keyWindow.DialogResult)) == 1)
            {
                MessageBoxResult result;
                // The key is read back from Settings.Default.LicenseKey, not from the dialog. The
                // dialog must therefore have stored it there before returning true.
                c2c4522c0157088c21efe282b99258b95.LicenseCode = Solmevex.Properties.Settings.Default.LicenseKey;
                if (c2c4522c0157088c21efe282b99258b95.Status == LicenseStatus.Valid)
                {
                    result = MessageBox.Show("A valid license key was entered.", AppHelper.GetAppHelper().Product + " - License", MessageBoxButton.OK, MessageBoxImage.Information);
                    log.Info("Valid license key found");
                    // A valid key turns the license warning back on and saves the settings at
                    // once.
                    Solmevex.Properties.Settings.Default.DoNotShowLicenseWarning = false;
                    Solmevex.Properties.Settings.Default.Save();
                }
                else
                {
                    result = MessageBox.Show("Invalid license key: " + c2c4522c0157088c21efe282b99258b95.Status.ToString(), AppHelper.GetAppHelper().Product + " - License", MessageBoxButton.OK, MessageBoxImage.Error);
                    log.Error("Invalid license key found: " + c2c4522c0157088c21efe282b99258b95.Status.ToString());
                }
            }
        }

        private void ExecutedAboutCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowAbout aboutWindow = new WindowAbout(this, c2c4522c0157088c21efe282b99258b95);
            aboutWindow.ShowInTaskbar = true;
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// The command is enabled when the source is a Control or a ContentPresenter. For any other
        /// source, e.CanExecute is left unchanged, which defaults to false.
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

        private void CanExecuteCommandValidConfig(object sender, CanExecuteRoutedEventArgs e)
        {
            // Validator.IsValid is consulted only when the base check allows the command.
            CanExecuteCommand(sender, e);
            if ((Convert.ToInt32((e.CanExecute))) == 1)
            {
                if ((Convert.ToInt32(Validator.IsValid(this))) == 1)
                {
                    e.CanExecute = true;

                    // WPF re-queries CanExecute often, so these five tooltips follow the validity
                    // of the configuration as it changes.
                    this.cb60aaacbdb9fc25fc7a02d725e550e1b.ToolTip = null;
                    this.c4bdc6a31522ca0c90b14a2dda29b72ad.ToolTip = null;
                    this.c3e34855e69cb8763953482a412f494b6.ToolTip = null;
                    this.ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = null;
                    this.c7e488663cea7b7a931ea34a1903d5982.ToolTip = null;
                }
                else
                {
                    e.CanExecute = false;

                    this.cb60aaacbdb9fc25fc7a02d725e550e1b.ToolTip = "The configuration is not valid";
                    this.c4bdc6a31522ca0c90b14a2dda29b72ad.ToolTip = "The configuration is not valid";
                    this.c3e34855e69cb8763953482a412f494b6.ToolTip = "The configuration is not valid";
                    this.ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = "The configuration is not valid";
                    this.c7e488663cea7b7a931ea34a1903d5982.ToolTip = "The configuration is not valid";
                }
            }
            else
            {
                // When the base check fails, the same invalid-configuration tooltips are shown
                // even though validation never ran.
                e.CanExecute = false;

                this.cb60aaacbdb9fc25fc7a02d725e550e1b.ToolTip = "The configuration is not valid";
                this.c4bdc6a31522ca0c90b14a2dda29b72ad.ToolTip = "The configuration is not valid";
                this.c3e34855e69cb8763953482a412f494b6.ToolTip = "The configuration is not valid";
                this.ce83ef30f4b5dea6e1fd215b22ef7ae60.ToolTip = "The configuration is not valid";
                this.c7e488663cea7b7a931ea34a1903d5982.ToolTip = "The configuration is not valid";
            }
        }

        private void CanExecuteCommandProLicense(object sender, CanExecuteRoutedEventArgs e)
        {
            if ((Convert.ToInt32((e.Source is Control))) == 1)
            {
                if ((Convert.ToInt32((e.Source is Control))) == 1)
                {
                    // The command is enabled only when CryptoLicense_IsValid returns true for the
                    // current license object.
                    e.CanExecute = CryptoLicense_IsValid(c2c4522c0157088c21efe282b99258b95);
                    c2c4522c0157088c21efe282b99258b95.Dispose();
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
                    e.CanExecute = CryptoLicense_IsValid(c2c4522c0157088c21efe282b99258b95);
                    c2c4522c0157088c21efe282b99258b95.Dispose();
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }
    }
}
