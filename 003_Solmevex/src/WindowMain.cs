/*
 * Startup code for the main WPF window. It declares the static routed commands used by the menus
 * and RTU actions, and the constructor binds each one to an Executed handler and a CanExecute
 * handler. The constructor also sets up logging and the one-second timers, then chooses the first
 * configuration. That configuration comes from a single command-line file, from the
 * new-configuration dialog, or from the remembered startup settings, with a default used when
 * those settings are incomplete. Last, a stored license key is applied unless an early return
 * skipped that step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using log4net;
using PointCommon;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.IO.Compression;
using USBClassLibrary;
using System.Windows.Threading;
using System.Media;
using LogicNP.CryptoLicensing;
using System.Linq;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml.cs
    /// </summary>
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection on the current method,
        /// so log lines from this class carry its full type name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These commands are static, so one instance is shared by every window. They do nothing
        /// until the constructor adds a CommandBinding that supplies their Executed and CanExecute
        /// handlers.
        /// </summary>
        public static RoutedCommand MenuNewCommand = new RoutedCommand();
        public static RoutedCommand MenuOpenCommand = new RoutedCommand();
        public static RoutedCommand MenuSaveCommand = new RoutedCommand();
        public static RoutedCommand MenuSaveAsCommand = new RoutedCommand();
        public static RoutedCommand MenuExportAsPakCommand = new RoutedCommand();
        public static RoutedCommand MenuExportWitsPackCommand = new RoutedCommand();
        public static RoutedCommand MenuConvertConfigurationCommand = new RoutedCommand();
        public static RoutedCommand MenuExitCommand = new RoutedCommand();
        public static RoutedCommand MenuOptionsCommand = new RoutedCommand();
        public static RoutedCommand MenuBatteryLifeCalculatorCommand = new RoutedCommand();
        public static RoutedCommand MenuViewLogFileCommand = new RoutedCommand();
        public static RoutedCommand MenuHelpCommand = new RoutedCommand();
        public static RoutedCommand MenuUpgradeToProCommand = new RoutedCommand();
        public static RoutedCommand MenuEnterLicenseKeyCommand = new RoutedCommand();
        public static RoutedCommand MenuAboutCommand = new RoutedCommand();

        /// <summary>
        /// The RTU action commands are bound to several different CanExecute handlers. Whether a
        /// given action is enabled therefore depends on which handler the constructor pairs it
        /// with.
        /// </summary>
        public static RoutedCommand DownloadFileCommand = new RoutedCommand();
        public static RoutedCommand SleepRTUCommand = new RoutedCommand();
        public static RoutedCommand SuspendRTUCommand = new RoutedCommand();
        public static RoutedCommand ResumeRTUCommand = new RoutedCommand();
        public static RoutedCommand ResetRTUCommand = new RoutedCommand();
        public static RoutedCommand EjectRTUCommand = new RoutedCommand();
        public static RoutedCommand MonitorPointsCommand = new RoutedCommand();
        public static RoutedCommand CallProgressCommand = new RoutedCommand();
        public static RoutedCommand UploadTrendsCommand = new RoutedCommand();
        public static RoutedCommand PointsListSummaryCommand = new RoutedCommand();
        public static RoutedCommand UploadFileCommand = new RoutedCommand();
        public static RoutedCommand SetRtuTimeCommand = new RoutedCommand();
        public static RoutedCommand CalibrateSubmersionSensorCommand = new RoutedCommand();
        /// <summary>
        /// Both blank commands are bound in the constructor, one with CanExecuteCommandNoOperation
        /// and the other with CanExecuteCommand.
        /// </summary>
        public static RoutedCommand BlankCommandConnected = new RoutedCommand();
        public static RoutedCommand BlankCommandNotConnected = new RoutedCommand();
        public static RoutedCommand UploadRtuDiagsCommand = new RoutedCommand();
        public static RoutedCommand UploadModemDiagsCommand = new RoutedCommand();
        public static RoutedCommand UploadSystemDiagsCommand = new RoutedCommand();
        public static RoutedCommand UploadMedinaDiagsCommand = new RoutedCommand();
        public static RoutedCommand UpgradeFirmwareCommand = new RoutedCommand();
        public static RoutedCommand UpdatePemFileCommand = new RoutedCommand();

        public static RoutedUICommand SaveCommand = new RoutedUICommand();
        public static RoutedUICommand NewCommand = new RoutedUICommand();
        public static RoutedUICommand HelpCommand = new RoutedUICommand();

        /// <summary>
        /// Default constructor
        /// </summary>
        public WindowMain()
        {

            // Read before InitializeComponent and ConfigureLogging, so the stored level, if it is
            // remembered, is already in logLevel when logging is configured.
            logLevel = Solmevex.Properties.Settings.Default.RememberLogLevel ? Solmevex.Properties.Settings.Default.LogLevel : "Default";
            // InitializeComponent must run before any named element, such as menuItemTDataMonitor,
            // is touched later in this constructor. Those fields are null until the XAML has been
            // loaded.
            InitializeComponent();
            // DataContext receives the object PointConfig refers to at this moment. If the
            // property is later given a new object, the DataContext does not follow unless other
            // code sets it again.
            DataContext = this.PointConfig;

            // Called only after logLevel has been assigned at the top of the constructor, so the
            // configured level reflects the remembered setting when RememberLogLevel is true.
            ConfigureLogging();

            // With this WPF preference on, a TextBox redraws its text from its Text property after
            // a binding update. A value the source changed or coerced is then what the user sees.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = true;

            // Initial connection state before any RTU has been seen: the RTU is treated as asleep,
            // the stack as i01, and the slip window as hidden.
            RtuAsleep = true;
            ConnectedRtuStack = StackType.i01;
            showSlipWindow = false;

            // wait until query ID has flushed through the RTU before issuing next command
            _waitForQueryIdFlush = new DispatcherTimer();
            // The flush timer is created with a one-second interval but is not started here, so it
            // only ticks once other code starts it.
            _waitForQueryIdFlush.Tick += new EventHandler(_waitForQueryIdFlush_Tick);
            _waitForQueryIdFlush.Interval = new TimeSpan(0, 0, 1);

            // test connected status timer
            ConnectedStatusTimer = new DispatcherTimer();
            // Checks connection status once a second. TimeSpan(0,0,0,1,0) means 0 days, 0 hours, 0
            // minutes, 1 second and 0 milliseconds. It starts immediately, so ticks can arrive
            // while the rest of startup is still running.
            ConnectedStatusTimer.Tick += new EventHandler(connectedStatusTimer_Tick);
            ConnectedStatusTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            ConnectedStatusTimer.Start();

            // A second one-second timer, started at once, whose tick handler drives the time shown
            // in the status bar.
            StatusBarTimeIncrememter = new DispatcherTimer();
            StatusBarTimeIncrememter.Tick += new EventHandler(statusBarTimeIncrememter_Tick);
            StatusBarTimeIncrememter.Interval = new TimeSpan(0, 0, 0, 1, 0);
            StatusBarTimeIncrememter.Start();

            // Subscribes to exceptions that nothing else caught on any thread of this application
            // domain, so they reach a handler before the process ends.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Add the new command to the window's command bindings.
            CommandBinding MenuNewCommandBinding = new CommandBinding(MenuNewCommand, ExecutedNewCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuNewCommandBinding);
            CommandBinding MenuOpenCommandBinding = new CommandBinding(MenuOpenCommand, ExecutedMenuOpenCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuOpenCommandBinding);
            // CommandBindings.Add returns the index of the new binding in the collection. Save,
            // Save As and Export as PAK all share CanExecuteCommandValidConfig, so they are
            // enabled or disabled together.
            int i = this.CommandBindings.Add(new CommandBinding(MenuSaveCommand, ExecutedSaveCommand, CanExecuteCommandValidConfig));
            int i5 = this.CommandBindings.Add(new CommandBinding(MenuSaveAsCommand, ExecutedMenuSaveAsCommand, CanExecuteCommandValidConfig));
            int i2 = this.CommandBindings.Add(new CommandBinding(MenuExportAsPakCommand, ExecutedMenuExportAsPakCommand, CanExecuteCommandValidConfig));
            // The WITS pack export has its own CanExecute handler, so its menu state can differ
            // from the other exports.
            int i30 = this.CommandBindings.Add(new CommandBinding(MenuExportWitsPackCommand, ExecutedMenuExportWitsPackCommand, CanExecuteCommandWitsConfig));
            CommandBinding MenuConvertConfigurationCommandBinding = new CommandBinding(MenuConvertConfigurationCommand, ExecutedMenuConvertConfigurationCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuConvertConfigurationCommandBinding);
            CommandBinding MenuExitCommandBinding = new CommandBinding(MenuExitCommand, ExecutedMenuExitCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuExitCommandBinding);
            int i29 = this.CommandBindings.Add(new CommandBinding(MenuOptionsCommand, ExecutedMenuOptionsCommand, CanExecuteCommand));
            // The battery life calculator uses CanExecuteCommandProLicense, the same handler as
            // the points list summary below.
            int i33 = this.CommandBindings.Add(new CommandBinding(MenuBatteryLifeCalculatorCommand, ExecutedMenuBatteryLifeCalculatorCommand, CanExecuteCommandProLicense));
            int i32 = this.CommandBindings.Add(new CommandBinding(MenuViewLogFileCommand, ExecutedMenuViewLogFileCommand, CanExecuteCommand));
            CommandBinding MenuHelpCommandBinding = new CommandBinding(MenuHelpCommand, ExecutedHelpCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuHelpCommandBinding);
            int i31 = this.CommandBindings.Add(new CommandBinding(MenuUpgradeToProCommand, ExecutedMenuUpgradeToProCommand, CanExecuteCommand));
            CommandBinding MenuEnterLicenseKeyCommandBinding = new CommandBinding(MenuEnterLicenseKeyCommand, ExecutedMenuEnterLicenseKeyCommand, CanExecuteCommand);
            this.CommandBindings.Add(MenuEnterLicenseKeyCommandBinding);
            int i27 = this.CommandBindings.Add(new CommandBinding(MenuAboutCommand, ExecutedAboutCommand, CanExecuteCommand));
            int i28 = this.CommandBindings.Add(new CommandBinding(DownloadFileCommand, ExecutedDownloadFileCommand, CanExecuteDownloadCommand));
            CommandBinding SleepRtuCommandBinding = new CommandBinding(SleepRTUCommand, ExecutedSleepRTUCommand, CanExecuteCommandNoOperation);
            this.CommandBindings.Add(SleepRtuCommandBinding);
            // Suspend and Resume each have their own CanExecute handler, so the two menu items can
            // be enabled independently of each other.
            int i3 = this.CommandBindings.Add(new CommandBinding(SuspendRTUCommand, ExecutedSuspendRTUCommand, CanExecuteSuspendCommand));
            int i4 = this.CommandBindings.Add(new CommandBinding(ResumeRTUCommand, ExecutedResumeRTUCommand, CanExecuteResumeCommand));
            int i6 = this.CommandBindings.Add(new CommandBinding(ResetRTUCommand, ExecutedResetRTUCommand, CanExecuteCommandNoOperation));
            int i7 = this.CommandBindings.Add(new CommandBinding(EjectRTUCommand, ExecutedEjectRTUCommand, CanExecuteCommandNoOperation));
            int i8 = this.CommandBindings.Add(new CommandBinding(MonitorPointsCommand, ExecutedMonitorPointsCommand, CanExecuteCommandNoOperation));
            int i9 = this.CommandBindings.Add(new CommandBinding(CallProgressCommand, ExecutedCallProgressCommand, CanExecuteCommandProLicenseRtuConnected));
            int i10 = this.CommandBindings.Add(new CommandBinding(UploadTrendsCommand, ExecutedUploadTrendsCommand, CanExecuteUploadTrendsCommand));
            int i11 = this.CommandBindings.Add(new CommandBinding(PointsListSummaryCommand, ExecutedPointsListSummaryCommand, CanExecuteCommandProLicense));
            // Upload file is the only command here bound to
            // CanExecuteCommandNoOperationAndNotAsleep. Set RTU time and Update PEM file share
            // CanExecuteCommandFtpModeOnly.
            int i12 = this.CommandBindings.Add(new CommandBinding(UploadFileCommand, ExecutedUploadFileCommand, CanExecuteCommandNoOperationAndNotAsleep));
            int i13 = this.CommandBindings.Add(new CommandBinding(SetRtuTimeCommand, ExecutedSetRtuTimeCommand, CanExecuteCommandFtpModeOnly));
            int i14 = this.CommandBindings.Add(new CommandBinding(CalibrateSubmersionSensorCommand, ExecutedCalibrateSubmersionSensor, CanExecuteCommandCalibrateSubmersion));
            CommandBinding BlankCommandConnectedBinding = new CommandBinding(BlankCommandConnected, ExecutedBlankCommandConnected, CanExecuteCommandNoOperation);
            this.CommandBindings.Add(BlankCommandConnectedBinding);
            CommandBinding BlankCommandNotConnectedBinding = new CommandBinding(BlankCommandNotConnected, ExecutedBlankCommandNotConnected, CanExecuteCommand);
            this.CommandBindings.Add(BlankCommandNotConnectedBinding);
            int i15 = this.CommandBindings.Add(new CommandBinding(UploadRtuDiagsCommand, ExecutedUploadRtuDiagsCommand, CanExecuteCommandNoOperation));
            int i16 = this.CommandBindings.Add(new CommandBinding(UploadModemDiagsCommand, ExecutedUploadModemDiagsCommand, CanExecuteCommandNoOperation));
            int i17 = this.CommandBindings.Add(new CommandBinding(UploadSystemDiagsCommand, ExecutedUploadSystemDiagsCommand, CanExecuteCommandNoOperation));
            int i18 = this.CommandBindings.Add(new CommandBinding(UploadMedinaDiagsCommand, ExecutedUploadMedinaDiagsCommand, CanExecuteCommandMedinaModeOnly));
            int i19 = this.CommandBindings.Add(new CommandBinding(UpgradeFirmwareCommand, ExecutedUpgradeFirmwareCommand, CanExecuteCommandNoOperation));
            int i20 = this.CommandBindings.Add(new CommandBinding(UpdatePemFileCommand, ExecutedUpdatePemFileCommand, CanExecuteCommandFtpModeOnly));
            // The standard Save and New commands, reached for example by keyboard gestures, run
            // the same handlers as the menu versions. Save differs only in its enable check, using
            // CanExecuteCommand where MenuSaveCommand uses CanExecuteCommandValidConfig.
            int i21 = this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, ExecutedSaveCommand, CanExecuteCommand));
            int i22 = this.CommandBindings.Add(new CommandBinding(ApplicationCommands.New, ExecutedNewCommand, CanExecuteCommand));
            // The standard Help command shares ExecutedHelpCommand and CanExecuteCommand with
            // MenuHelpCommand, so both routes behave the same.
            CommandBinding ApplicationHelpCommandBinding = new CommandBinding(ApplicationCommands.Help, ExecutedHelpCommand, CanExecuteCommand);
            this.CommandBindings.Add(ApplicationHelpCommandBinding);

            // When UpgradeRequired is true, ApplicationSettingsBase.Upgrade copies user settings
            // from the previous application version's store. The flag is then cleared and saved so
            // the copy happens once, before the startup settings below are read.
            if (Solmevex.Properties.Settings.Default.UpgradeRequired)
            {
                Solmevex.Properties.Settings.Default.Upgrade();
                Solmevex.Properties.Settings.Default.UpgradeRequired = false;
                Solmevex.Properties.Settings.Default.Save();
            }

            // Both the null and the empty-array cases skip command-line handling entirely and fall
            // through to the normal configuration choice.
            if (App.CommandLineParameters != null)
            {
                if (App.CommandLineParameters.Length != 0)
                {
                    // Builds a single multi-line log entry. With two arguments, the entry is a
                    // header followed by the lines CommandLineParameters[0] = … and
                    // CommandLineParameters[1] = ….
                    StringBuilder sb = new StringBuilder();
                    sb.Append(App.CommandLineParameters.Length + "Number of passed command line arguments = ");
                    for (int j = 0; j < App.CommandLineParameters.Length; j++)
                    {
                        sb.AppendLine().Append("CommandLineParameters[" + j + "] = " + App.CommandLineParameters[j]);
                    }
                    log.Info(sb.ToString());

                    // Only exactly one argument is treated as a configuration file path. With two
                    // or more arguments, all are logged and none is opened.
                    if (App.CommandLineParameters.Length == 1)
                    {
                        if (System.IO.File.Exists(App.CommandLineParameters[0]))
                        {
                            // If OpenPointConfigFile returns true, the constructor returns here.
                            // That skips both the configuration prompt and the license key
                            // assignment at the end. If the file is missing or opening fails,
                            // startup continues as if no argument had been given.
                            if (OpenPointConfigFile(App.CommandLineParameters[0]))
                            {
                                return;
                            }
                        }
                    }
                }
            }


            // When new-configuration options are not remembered, the user is asked on every start.
            if (Solmevex.Properties.Settings.Default.RememberNewConfigOptions == false)
            {
                WindowNewConfig wc = new WindowNewConfig(false);
                // ShowDialog blocks until the dialog closes. Because the constructor has not
                // returned yet, the main window is not on screen while the dialog is open.
                wc.ShowDialog();

                if (wc.DialogResult == true)
                {
                    // The colour, stack and modem are read from settings after the dialog closes.
                    // An empty ColourToConfigure means no configuration is created, even though
                    // the dialog was accepted.
                    if (Solmevex.Properties.Settings.Default.ColourToConfigure.Length > 0)
                    {
                        GetNewConfiguration(Solmevex.Properties.Settings.Default.ColourToConfigure, Solmevex.Properties.Settings.Default.StackToConfigure, Solmevex.Properties.Settings.Default.ModemToConfigure);
                    }
                }
                else
                {
                    // When the dialog is cancelled or closed without a true result, the connect
                    // menu is hidden and the monitor and calibration menu state is reset before
                    // the process ends.
                    HideConnectMenu();

                    menuItemTDataMonitor.IsChecked = false;
                    MonitorWindow = null;

                    menuItemSubmersionCalibration.IsChecked = false;
                    SubmersionCalibrationWindow = null;

                    menuItemSubmersionCalibration.IsChecked = false;
                    SubmersionCalibrationWindow = null;

                    // Environment.Exit(1) ends the process with exit code 1, so none of the code
                    // after it runs.
                    System.Environment.Exit(1);
                }
            }
            else
            {
                // The remembered startup options are used only if StartupColour and StartupStack
                // are both non-null and non-empty. StartupModem is passed through without any
                // check.
                if (Solmevex.Properties.Settings.Default.StartupColour != null)
                {
                    if (Solmevex.Properties.Settings.Default.StartupColour.Length > 0)
                    {
                        if (Solmevex.Properties.Settings.Default.StartupStack != null)
                        {
                            if (Solmevex.Properties.Settings.Default.StartupStack.Length > 0)
                            {
                                GetNewConfiguration(Solmevex.Properties.Settings.Default.StartupColour, Solmevex.Properties.Settings.Default.StartupStack, Solmevex.Properties.Settings.Default.StartupModem);
                            }
                            else
                            {
                                // For example, a StartupColour of "Red" with an empty StartupStack
                                // lands here. The user is warned and the built-in default is
                                // loaded.
                                log.Error("Reverting to default configuration");
                                System.Windows.MessageBox.Show("The saved startup configuration is invalid. The default configuration will be loaded.", AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                                // The built-in default configuration is colour "Black", stack
                                // "i01" and no modem. Each of the four invalid-settings branches
                                // uses exactly this default.
                                GetNewConfiguration("Black", "i01", ModemType.none);
                            }
                        }
                        else
                        {
                            log.Error("Reverting to default configuration");
                            System.Windows.MessageBox.Show("The saved startup configuration is invalid. The default configuration will be loaded.", AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                            GetNewConfiguration("Black", "i01", ModemType.none);
                        }
                    }
                    else
                    {
                        log.Error("Reverting to default configuration");
                        System.Windows.MessageBox.Show("The saved startup configuration is invalid. The default configuration will be loaded.", AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        GetNewConfiguration("Black", "i01", ModemType.none);
                    }
                }
                else
                {
                    log.Error("Reverting to default configuration");
                    System.Windows.MessageBox.Show("The saved startup configuration is invalid. The default configuration will be loaded.", AppHelper.GetAppHelper().Product + " - Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    GetNewConfiguration("Black", "i01", ModemType.none);
                }
            }

            // A non-empty stored key is copied into the license object's LicenseCode. An empty key
            // leaves the license object untouched.
            if (Solmevex.Properties.Settings.Default.LicenseKey.Length > 0)
            {
                license.LicenseCode = Solmevex.Properties.Settings.Default.LicenseKey;
            }

        }
    }
}
