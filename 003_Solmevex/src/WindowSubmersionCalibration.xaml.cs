/*
 * Runs a submersion sensor calibration from a WPF window. The start command launches a background
 * worker that polls the RTU's analogue inputs at a set interval until enough samples sit in a
 * shared list. CalibrateSubmersionSensor adds the current submersion reading on each call, and
 * once the worker has stopped it trims the extremes and averages what is left. It writes that
 * average to a temporary .ini file and asks the session to download it. CompareUploadedConstsFile
 * then checks the downloaded file against the read-back file, reports the outcome and cleans up
 * the shared state and temp files.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using log4net;
using Microsoft.Win32;

namespace Solmevex
{
    /// <summary>
    ///     Interaction logic for WindowSubmersionCalibration.xaml
    /// </summary>
    public partial class WindowSubmersionCalibration : Window
    {
        /// <summary>
        /// Reports progress and supports cancellation; DoWork polls and ProgressChanged drives the
        /// progress bar.
        /// </summary>
        private BackgroundWorker _bwSubmersionCalibration;
        private WindowMain _mainWindow;
        /// <summary>
        /// Raw submersion readings gathered during one run. Both the worker loop and
        /// CalibrateSubmersionSensor use it, and it is cleared at start, cancel, close and after
        /// comparison.
        /// </summary>
        private List<int> _submersionList;
        public bool CalibrationRunning;
        /// <summary>
        /// Temporary path of the file holding the computed average. CalibrateSubmersionSensor
        /// replaces it with a fresh GUID-based path before writing.
        /// </summary>
        public string TempConstantsFileDown;
        /// <summary>
        /// Path that CompareUploadedConstsFile reads back to compare with the downloaded file.
        /// </summary>
        public string TempConstantsFileUp;
        private bool _talnoVelConnectedAndReady;

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public WindowSubmersionCalibration()
        {
            _bwSubmersionCalibration = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };
            _bwSubmersionCalibration.DoWork += BackgroundWorkerOnDoWork;
            _bwSubmersionCalibration.ProgressChanged += BackgroundWorkerOnProgressChanged;
            _submersionList = new List<int>();


            // Both temp paths get unique GUID names, so concurrent windows or runs do not collide.
            TempConstantsFileDown = Path.GetTempPath() + Guid.NewGuid() + ".ini";
            TempConstantsFileUp = Path.GetTempPath() + Guid.NewGuid() + ".ini";

            InitializeComponent();

            // Build the KeyBindings for our View.
            var keyStartCalibrationBinding = new CommandBinding(
                WindowSubmersionCalibration.StartCalibrationCommand,
                ExecutedStartCalibrationCommand, CanExecuteCommandStartCalibration);
            var keyCancelCalibrationBinding = new CommandBinding(
                WindowSubmersionCalibration.CancelCalibrationCommand,
                ExecutedCancelCalibrationCommand, CanExecuteCommandCancelCalibration);

            // Register the KeyBindings.
            CommandBindings.Add(keyStartCalibrationBinding);
            CommandBindings.Add(keyCancelCalibrationBinding);
        }

        /// <summary>
        /// Static command objects; each window instance binds its own handlers to them in the
        /// constructor.
        /// </summary>
        public static RoutedCommand StartCalibrationCommand = new RoutedCommand();
        public static RoutedCommand CancelCalibrationCommand = new RoutedCommand();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays null if the owner is not a WindowMain, and most other members dereference it.
            _mainWindow = Owner as WindowMain;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _submersionList.Clear();
            progressbar.Value = 0;
            CalibrationRunning = false;
            Cursor = Cursors.Arrow;

            // File.Delete does not throw when the file is absent, so closing before any file was
            // written is fine.
            File.Delete(TempConstantsFileDown);
            File.Delete(TempConstantsFileUp);

            // Closing the window also clears the owner's auto-connect menu option.
            _mainWindow.menuItemAutoConnect.IsChecked = false;
        }

        private void ExecutedStartCalibrationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            log.Info("Start Submersion Calibration");
            Cursor = Cursors.Wait;
            CalibrationRunning = true;

            _submersionList.Clear();
            // The worker loop ends only when the list reaches SubmersionCalibrationSamples, so
            // CalibrateSubmersionSensor must be adding readings while it runs.
            _bwSubmersionCalibration.RunWorkerAsync();
        }

        private void ExecutedCancelCalibrationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            CalibrationRunning = false;

            // CancelAsync only sets a flag; the loop notices it at its next condition check, after
            // any wait already in progress.
            _bwSubmersionCalibration.CancelAsync();
            _submersionList.Clear();
            Cursor = Cursors.Arrow;

            File.Delete(TempConstantsFileDown);
            File.Delete(TempConstantsFileUp);
        }

        public void CalibrateSubmersionSensor()
        {
            // Each call records one reading, whether or not the worker is still busy.
            _submersionList.Add(_mainWindow.Session.ConnectedRtu.Analogues[(int) AnalogueChannel.Submersion].ValueBig);

            // The averaging and download happen only once the worker has stopped, so calls made
            // during polling just collect samples.
            if (!_bwSubmersionCalibration.IsBusy)
            {
                // Drops the current largest value until at most SubmersionMaxSamples remain, then
                // drops the smallest until at most SubmersionMinSamples remain. Example:
                // [5,9,7,3,8] with max 4 and min 2 loses 9, then 3 and 5, leaving [7,8].
                while (_submersionList.Count > Properties.Settings.Default.SubmersionMaxSamples)
                    _submersionList.Remove(_submersionList.Max());

                while (_submersionList.Count > Properties.Settings.Default.SubmersionMinSamples)
                    _submersionList.Remove(_submersionList.Min());

                // Convert.ToInt32 rounds half to even, so the average 7.5 from [7,8] becomes 8. An
                // empty list makes Average throw InvalidOperationException.
                var intAverage = Convert.ToInt32(_submersionList.Average());

                log.Info(
                    "Submersion list values used to calculate average are: " + string.Join(", ", _submersionList) +
                    System.Environment.NewLine + "Calculated Average: " + intAverage);

                try
                {
                    TempConstantsFileDown = Path.GetTempPath() + Guid.NewGuid() + ".ini";
                }
                catch (Exception)
                {
                    log.Error("Error creating constants file");
                    MessageBoxResult result = MessageBox.Show(
                        "Unable to create a temporary file on the system: " +
                        "\nPlease run as administrator and retry.",
                        AppHelper.GetAppHelper().Product + " - Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }

                // AppendAllText creates the new file, which holds just the average as text.
                File.AppendAllText(TempConstantsFileDown, intAverage.ToString());

                if (TalnoVelConnectedAndReady)
                {
                    if (!_mainWindow.Session.OperationInProgress)
                    {
                        // Saves the current logging level so it can be restored. If
                        // SuppressLoggingOnFileTransfer is set, logging is lowered during the
                        // transfer.
                        _mainWindow.OldLoggingLevel = _mainWindow.GetLoggingLevel();
                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                            _mainWindow.SetLoggingLevel(_mainWindow.SuppressedLoggingLevel, false, false);

                        // On success the method returns while the transfer proceeds. The logging
                        // level stays suppressed and the temp files are kept for the later
                        // comparison.
                        if (_mainWindow.Session.OpFileDownload(TempConstantsFileDown))
                        {
                            _mainWindow.TextBlockTuningMessage.Text = "TX down file. Please Wait.";
                            log.Info("Submersion Calibration: Downloading constants file from " + TempConstantsFileDown);
                            return;
                        }

                        // Failure path: restore logging, set the session's PollRetry flag, tell
                        // the user and discard both temp files.
                        _mainWindow.SetLoggingLevel(_mainWindow.OldLoggingLevel, false, false);
                        _mainWindow.Session.PollRetry = true;
                        log.Error("Change Failed.");

                        MessageBox.Show(
                            "No response from RTU.",
                            AppHelper.GetAppHelper().Product + " - Error",
                            MessageBoxButton.OK, MessageBoxImage.Error);

                        File.Delete(TempConstantsFileDown);
                        File.Delete(TempConstantsFileUp);
                        return;
                    }
                }

                // Reached when the device is not connected and ready, and also when another
                // session operation is already in progress.
                var result2 = MessageBox.Show(
                    "Connection lost: Please connect and check the status bar to confirm connection before attempting to upload.",
                    AppHelper.GetAppHelper().Product + " - Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("Disconnected: Connect first.");

                File.Delete(TempConstantsFileDown);
                File.Delete(TempConstantsFileUp);
            }
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            var backgroundWorker = (BackgroundWorker) sender;
            backgroundWorker.ReportProgress(0);
            while ((!backgroundWorker.CancellationPending) &&
                   (_submersionList.Count < Properties.Settings.Default.SubmersionCalibrationSamples))
            {
                // Progress is four points per collected sample, so 10 samples show 40.
                backgroundWorker.ReportProgress(_submersionList.Count * 4);

                // The event is never signalled, so WaitOne just blocks for SubmersionInterval
                // milliseconds between polls.
                new ManualResetEvent(false).WaitOne(Properties.Settings.Default.SubmersionInterval);
                // Requests a fresh analogue read from the RTU.
                _mainWindow.Session.OpGetAIs();
            }

            // Cancellation ends at 98 and a full run at 100. Only 99 or 100 restore the cursor in
            // ProgressChanged; the cancel command resets the cursor itself.
            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.ReportProgress(98);
            }
            else
            {
                backgroundWorker.ReportProgress(100);
            }
            backgroundWorker.CancelAsync();
        }

        private void BackgroundWorkerOnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressbar.Value = e.ProgressPercentage;

            if ((e.ProgressPercentage == 99) || (e.ProgressPercentage == 100))
            {
                Cursor = Cursors.Arrow;
            }
        }

        public void CompareUploadedConstsFile()
        {
            try
            {
                var beforelines = File.ReadAllLines(TempConstantsFileDown);
                var afterlines = File.ReadAllLines(TempConstantsFileUp);
                // Each file is expected to hold a single value, so a file with more than two lines
                // counts as a failed calibration.
                if ((beforelines.Length > 2) || (afterlines.Length > 2))
                {
                    log.Error("Constants file length check failed");
                    MessageBoxResult lengthResult = MessageBox.Show(
                        "Submersion Calibration failed.",
                        AppHelper.GetAppHelper().Product + " - Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Succeeds only when both first lines are non-empty and match exactly. An empty
                // file makes the index throw, which lands in the catch as a failure.
                if (!String.IsNullOrEmpty(beforelines[0]))
                    if (!String.IsNullOrEmpty(afterlines[0]))
                        if (beforelines[0].Equals(afterlines[0]))
                        {
                            log.Info("Submersion Calibration Complete.");

                            MessageBoxResult result = MessageBox.Show(
                                "Submersion Calibration Complete.",
                                AppHelper.GetAppHelper().Product,
                                MessageBoxButton.OK, MessageBoxImage.Information);


                            return;
                        }

                log.Error("Submersion Calibration failed");

                MessageBox.Show(
                    "Submersion Calibration failed.",
                    AppHelper.GetAppHelper().Product + " - Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                log.Error("Error comparing update: " + Environment.NewLine +
                          ex);
                MessageBoxResult result = MessageBox.Show(
                    "Submersion Calibration failed.",
                    AppHelper.GetAppHelper().Product + " - Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs on every path, including the early return above, so state and temp files
                // are always reset after a comparison.
                _submersionList.Clear();
                CalibrationRunning = false;

                Cursor = Cursors.Arrow;

                File.Delete(TempConstantsFileDown);
                File.Delete(TempConstantsFileUp);
            }
        }

        public bool TalnoVelConnectedAndReady
        {
            get
            {
                // Reads the owner's flag on every access; the cached field is overwritten each
                // time and is not used elsewhere.
                _talnoVelConnectedAndReady = _mainWindow.TalnoVelConnectedAndReady;
                return _talnoVelConnectedAndReady;
            }
        }

        private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Allows the command when its source is a Control or a ContentPresenter. For any other
            // source it leaves CanExecute unchanged, which defaults to false.
            if (e.Source is Control)
                if (e.Source is Control)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            else if (e.Source is ContentPresenter)
                if (e.Source is ContentPresenter)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
        }

        /// <summary>
        /// Adds the connection check on top of the source-type check.
        /// </summary>
        private void CanExecuteCommandConnected(object sender, CanExecuteRoutedEventArgs e)
        {
            CanExecuteCommand(sender, e);
            if (e.CanExecute)
                if (TalnoVelConnectedAndReady)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
        }

        /// <summary>
        /// The tooltip is cleared on each query and set again only while RtuAsleep is false.
        /// </summary>
        private void CanExecuteCommandStartCalibration(object sender, CanExecuteRoutedEventArgs e)
        {
            buttonStartCalibration.ToolTip = null;

            CanExecuteCommandConnected(sender, e);
            // Start is enabled only when connected, no session operation is running, the owner's
            // RtuAsleep flag is true and no calibration worker is busy.
            if (e.CanExecute)
                if (!_mainWindow.Session.OperationInProgress)
                    if (_mainWindow.RtuAsleep)
                        if (!_bwSubmersionCalibration.IsBusy)
                        {
                            e.CanExecute = true;
                            return;
                        }
            if (!_mainWindow.RtuAsleep)
            {
                buttonStartCalibration.ToolTip = "Disable RTU sleep!";
            }
            e.CanExecute = false;
        }

        private void CanExecuteCommandCancelCalibration(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the worker is idle CanExecute is never set, so cancel stays disabled.
            if (_bwSubmersionCalibration.IsBusy)
            {
                e.CanExecute = true;
            }
        }
    }
}
