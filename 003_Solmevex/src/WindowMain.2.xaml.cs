using System.IO;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using iclib;
using LogicNP.CryptoLicensing;
using Medina;
using Microsoft.Win32;
using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowMain.xaml
    /// </summary>
    public partial class WindowMain : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region commands

        private void ExecutedUploadFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The upload proceeds only when ConfigWasSaved returns true.
            if (ConfigWasSaved())
            {
                string timeNow = GetTimeNow();

                // Both names carry the same time stamp. PccFileSpec is the full local path, while
                // PointConfigFileSpec is only the formatted file name.
                PccFileSpec = App.GetUserAppDataPath() + @"\" + string.Format(Solmevex_Strings.UploadPccFilePrefix, timeNow);
                PointConfigFileSpec = string.Format(Solmevex_Strings.UploadPccFilePrefix, timeNow);

                if (PccFileSpec != null)
                {
                    // If the unit is not ready or an operation is already running, the command
                    // returns without a message or a log entry.
                    if (TalnoVelConnectedAndReady)
                    {
                        if (!Session.OperationInProgress)
                        {
                            // The current logging level is kept in
                            // c21497ed2c61cafda7ce3ad3a33453b43 before it may be lowered, so the
                            // failure branch can restore it. On success it is not restored in this
                            // method.
                            c21497ed2c61cafda7ce3ad3a33453b43 = GetLoggingLevel();
                            if ( Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                            {
                                SetLoggingLevel(c9913067c8c02ea3ea04a87479e299f93, false, false);
                            }
                            // PollRetry stays false while the transfer runs. Only the failure
                            // branch sets it back to true.
                            Session.PollRetry = false; 
                            // The last argument is ushort.MaxValue, which is 65535.
                            if (Session.OpFileUpload(PccFileSpec, Solmevex_Strings.PccRemoteFileName, (ushort)ushort.MaxValue))
                            {
                                // This flag is set only when the upload was started.
                                c123d61350f93bbff80e7af7d0db6c51f = true;
                                log.Info("WindowMain.ExecutedUploadFileCommand [File " + PccFileSpec + " uploaded successfully to Medina]");
                                c7958baa188f10c5c9c40f0aa8a318a6f.Text = (string)Solmevex_Strings.IdleText;
                            }
                            else
                            {
                                SetLoggingLevel(c21497ed2c61cafda7ce3ad3a33453b43, true, true);
                                log.Error("WindowMain.ExecutedUploadFileCommand [Call to OpFileUpload NOT successful]");
                                Session.PollRetry = true; 
                                MessageBox.Show( (string)Solmevex_Strings.UploadFileToPointFailureText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }
                else
                {
                    log.Error((string)Solmevex_Strings.UploadTempFileErrorPrefix + App.GetUserAppDataPath() + " - operation aborted");
                    MessageBox.Show((string)Solmevex_Strings.UploadTempFileErrorPrefix + App.GetUserAppDataPath(), AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void ExecutedSetRtuTimeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowSetRtuTime wSetRtuTime = new WindowSetRtuTime(this);
            // With this window as owner, the dialog stays above it, and it is kept off the
            // taskbar.
            wSetRtuTime.Owner = this;
            wSetRtuTime.ShowInTaskbar = false;
            bool? result = wSetRtuTime.ShowDialog();
        }

        private void ExecutedCalibrateSubmersionSensor(object sender, ExecutedRoutedEventArgs e)
        {
            // The menu item's checked state decides whether to open or close the window. It is
            // unchecked before the modal dialog opens, and ShowDialog blocks until that window
            // closes.
            if (cf0eb8718db2f5ac91c1b61699d9425d7.IsChecked)
            {
                if (SubmersionCalibrationWindow == null)
                {
                    cf0eb8718db2f5ac91c1b61699d9425d7.IsChecked = false;
                    SubmersionCalibrationWindow = new WindowSubmersionCalibration();
                    SubmersionCalibrationWindow.Owner = this;
                    SubmersionCalibrationWindow.ShowInTaskbar = false;
                    // The Closing handler is attached before ShowDialog, since ShowDialog does not
                    // return until the window has closed.
                    SubmersionCalibrationWindow.Closing += new System.ComponentModel.CancelEventHandler(submersionCalibrationWindow_Closing);
                    SubmersionCalibrationWindow.ShowDialog();
                }
            }
            else if (SubmersionCalibrationWindow != null && !cf0eb8718db2f5ac91c1b61699d9425d7.IsChecked)
            {
                cf0eb8718db2f5ac91c1b61699d9425d7.IsChecked = false;
                SubmersionCalibrationWindow.Close();
                SubmersionCalibrationWindow = null;
            }
        }

        private void ExecutedBlankCommandConnected(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void ExecutedBlankCommandNotConnected(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void ExecutedUploadRtuDiagsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Each diagnostics command differs only in the remote file name it passes.
            DoSelectiveDiagsUpload(Solmevex_Strings.RtuDiagsRemoteFileName);
        }

        private void ExecutedUploadModemDiagsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DoSelectiveDiagsUpload(Solmevex_Strings.ModDiagsRemoteFileName);
        }

        private void ExecutedUploadSystemDiagsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DoSelectiveDiagsUpload(Solmevex_Strings.SysDiagsRemoteFileName);
        }

        private void ExecutedUploadMedinaDiagsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DoSelectiveDiagsUpload(Solmevex_Strings.MedinaDiagsRemoteFileName);
        }

        private void ExecutedUpgradeFirmwareCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // FilterIndex is 1-based, so 1 selects the first entry of the filter.
            dlg.Filter = Solmevex_Strings.FirmwareUpgradeFileFilter;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.FileName = "";

            if (dlg.ShowDialog() == true)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        c21497ed2c61cafda7ce3ad3a33453b43 = GetLoggingLevel();

                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(c9913067c8c02ea3ea04a87479e299f93, false, false);
                        }
                        Session.PollRetry = false;
                        if (Session.OpFileDownload(dlg.FileName, Solmevex_Strings.UpgrdRemoteFileName, (ushort)ushort.MaxValue))
                        {
                            c7958baa188f10c5c9c40f0aa8a318a6f.Text = (string)Solmevex_Strings.UpgrdText;

                            // Unlike the PEM update, a firmware download also sets this flag.
                            c0efe42f518c19ea0bfa10a1dbb637960 = true;
                            // The progress bar leaves indeterminate mode and is reset to a zero
                            // range (Minimum = Maximum = Value = 0) before the download begins.
                            c751529e13d372071113ffb0bd6da93cf.IsIndeterminate = false;
                            c751529e13d372071113ffb0bd6da93cf.Minimum = (double)0;
                            c751529e13d372071113ffb0bd6da93cf.Maximum = (double)0;
                            c751529e13d372071113ffb0bd6da93cf.Value = (double)0;

                            log.Info("Performing firmware upgrade with file " + dlg.FileName + " (firmware download started)");
                            return;
                        }
                        else
                        {
                            // On failure the saved logging level and polling retry are restored.
                            // On success they are left as they are.
                            SetLoggingLevel(c21497ed2c61cafda7ce3ad3a33453b43, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBoxResult result = MessageBox.Show((string)Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // This is reached only when the unit is not ready or an operation is already
                // running. Both a started and a failed download return before this point.
                MessageBox.Show( (string)Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("User tried to upgrade firmware when 'TalnoVelConnectedAndReady' flag is false");
            }
        }

        private void ExecutedUpdatePemFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = Solmevex_Strings.PointPemFileFilter;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.FileName = "";

            if (dlg.ShowDialog() == true)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        c21497ed2c61cafda7ce3ad3a33453b43 = GetLoggingLevel();

                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(c9913067c8c02ea3ea04a87479e299f93, false, false);
                        }
                        Session.PollRetry = false; 
                        if (Session.OpFileDownload(dlg.FileName, Solmevex_Strings.PointPemRemoteFileName, (ushort)ushort.MaxValue))
                        {
                            c7958baa188f10c5c9c40f0aa8a318a6f.Text = (string)Solmevex_Strings.PemUploading;

                            c751529e13d372071113ffb0bd6da93cf.IsIndeterminate = false;
                            c751529e13d372071113ffb0bd6da93cf.Minimum = (double)0;
                            c751529e13d372071113ffb0bd6da93cf.Maximum = (double)0;
                            c751529e13d372071113ffb0bd6da93cf.Value = (double)0;

                            log.Info("Performing PEM update with file " + dlg.FileName + " (PEM download started)");
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(c21497ed2c61cafda7ce3ad3a33453b43, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBoxResult result = MessageBox.Show((string)Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // This is reached only when the unit is not ready or an operation is in progress.
                // Both download outcomes return earlier.
                MessageBoxResult resultNotReady = MessageBox.Show( (string)Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("User tried to update PEM file when 'TalnoVelConnectedAndReady' flag is false");
            }
        }

        private void ExecutedSaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // When c0d65851ce92b8f968a286632919cc3fd is set, saving writes through SavePcc and
            // WriteConfig is skipped.
            if (c0d65851ce92b8f968a286632919cc3fd)
            {
                SavePcc(WindowMain.SavePccAs.WriteToFile);
                return;
            }

            WriteConfig();
        }

        private void ExecutedNewCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // A new configuration is offered only when ConfigWasSaved returns true.
            if (ConfigWasSaved())
            {
                WindowNewConfig w = new WindowNewConfig(true);
                bool? result = w.ShowDialog();
                if (w.DialogResult == true)
                {
                    // The settings are read after the dialog closes, so they hold the values
                    // chosen in it.
                    DoNewConfig(
                        Solmevex.Properties.Settings.Default.ColourToConfigure,
                        Solmevex.Properties.Settings.Default.StackToConfigure,
                        Solmevex.Properties.Settings.Default.ModemToConfigure);
                }
            }
        }

        private void ExecutedSleepRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show((string)Solmevex_Strings.SleepText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.WarningCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            string folderPath = App.GetUserAppDataPath() + @"\rtusleepreset";
            // The command file is written before the readiness checks, so it is created or
            // overwritten under the user app data folder even when the unit turns out not to be
            // ready and nothing is sent.
            StreamWriter strWriter = new StreamWriter(folderPath);
            try
            {
                // These four lines are written in this fixed order, and the whole file is then
                // downloaded as one.
                strWriter.WriteLine("Z2007");
                strWriter.WriteLine("evento Module Reset initiated from command line.");
                // {0} is replaced with the PccVersion of cd4f534a3e5df01fd9abd56e35b5234b9.
                strWriter.WriteLine("Nurse calling routine run by user - This machine: {0}", cd4f534a3e5df01fd9abd56e35b5234b9.PccVersion);
                strWriter.WriteLine("sleeprtu");
            }
            finally
            {
                // The writer is disposed even if a write throws, which flushes and closes the file
                // before it is downloaded.
                if (strWriter != null)
                    strWriter.Dispose();
            }


            if (TalnoVelConnectedAndReady)
            {
                if (!Session.OperationInProgress)
                {
                    if (folderPath != null)
                    {
                        c21497ed2c61cafda7ce3ad3a33453b43 = GetLoggingLevel();


                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(c9913067c8c02ea3ea04a87479e299f93, false, false);
                        }
                        Session.PollRetry = false; 
                        // The command file goes to the same remote name, PccRemoteFileName, that
                        // the configuration upload reads from.
                        if (Session.OpFileDownload(folderPath, Solmevex_Strings.PccRemoteFileName, (ushort)ushort.MaxValue))
                        {
                            c7958baa188f10c5c9c40f0aa8a318a6f.Text = (string)Solmevex_Strings.DownloadingFileToPointText;
                            // This flag is set only after the sleep command download has started.
                            cf1ee9956059d9c1aff8ed680db10f800 = true;
                            log.Info("Downloading sleepRTU commands to RTU using file " + folderPath + " (sleep command download started)");
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(c21497ed2c61cafda7ce3ad3a33453b43, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBox.Show( (string)Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show( "TEMP FOLDER NOT FOUND = " + App.GetUserAppDataPath(), AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        log.Error("TEMP FOLDER NOT FOUND = " + App.GetUserAppDataPath() + " - sleep command not sent");
                        return;
                    }
                }
            }

            // This is reached only when the unit is not ready or an operation is in progress. Both
            // download outcomes and the folder branch return earlier.
            MessageBoxResult result2 = MessageBox.Show( (string)Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            log.Error("User tried to download sleepRTU commands when 'TalnoVelConnectedAndReady' flag is false");
        }

        private void ExecutedSuspendRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Cancel, which includes closing the box, aborts before any state change is sent.
            MessageBoxResult result = MessageBox.Show((string)Solmevex_Strings.SuspendProtocolText, AppHelper.GetAppHelper().Product + (string)Solmevex_Strings.OperationSucceededCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            log.Info("WindowMain.ExecutedSuspendRTUCommand [Suspending RTU]");
            // Suspending maps to OperationalState.Sleeping. SetRtuState runs after the request
            // whatever it returned.
            Session.OpSetOperationalState( OperationalState.Sleeping ); 
            SetRtuState();
        }

        private void ExecutedResumeRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            log.Info("WindowMain.ExecutedResumeRTUCommand [Resuming RTU]");
            // SetRtuState runs after the request whatever it returned.
            bool r = Session.OpSetOperationalState( OperationalState.Running ); 
            SetRtuState();
        }

        #endregion
    }
}
