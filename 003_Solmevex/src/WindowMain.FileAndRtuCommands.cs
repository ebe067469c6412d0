/*
 * Handles the main window's file and RTU commands: it opens, saves, converts and exports point
 * configurations, and it moves files between this machine and the connected unit through Session.
 * Each transfer handler follows the same sequence. It checks TalnoVelConnectedAndReady and
 * Session.OperationInProgress, stores the logging level in OldLoggingLevel, lowers that level when
 * the SuppressLoggingOnFileTransfer setting is on, and turns Session.PollRetry off. It then calls
 * OpFileUpload or OpFileDownload. When that call returns false, the handler restores the level,
 * turns PollRetry back on and shows an error. Commands that would replace the configuration being
 * edited first pass through ConfigWasSaved, which can run the save command.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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

        /// <summary>
        /// Fetches the unit's configuration file into a time-stamped file in the user app data
        /// folder. Nothing happens if the user cancels the unsaved-changes prompt.
        /// </summary>
        private void ExecutedUploadFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // ConfigWasSaved returns false only when the user cancels, or when a chosen save
            // leaves the configuration dirty; in either case the upload is never attempted.
            if (ConfigWasSaved())
            {
                string timeNow = GetTimeNow();

                // PccFileSpec gets the full path in the app data folder, but PointConfigFileSpec
                // gets only the formatted file name with no folder, so the two values differ even
                // though both use the same time stamp.
                PccFileSpec = App.GetUserAppDataPath() + @"\" + string.Format(Solmevex_Strings.UploadPccFilePrefix, timeNow);
                PointConfigFileSpec = string.Format(Solmevex_Strings.UploadPccFilePrefix, timeNow);

                if (PccFileSpec != null)
                {
                    // When the unit is not ready or another operation is already running, this
                    // command ends silently: no message is shown and nothing is logged.
                    if (TalnoVelConnectedAndReady)
                    {
                        if (!Session.OperationInProgress)
                        {
                            // The current logging level is kept in
                            // OldLoggingLevel before it may be lowered, so the
                            // failure branch can restore it. On success it is not restored in this
                            // method.
                            OldLoggingLevel = GetLoggingLevel();
                            if ( Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                            {
                                SetLoggingLevel(SuppressedLoggingLevel, false, false);
                            }
                            // Polling retries stay off while the transfer is being started; only
                            // the failure branch below turns them back on.
                            Session.PollRetry = false; 
                            // OpFileUpload takes the local destination first and the remote name
                            // second, so the remote configuration file is written into
                            // PccFileSpec.
                            if (Session.OpFileUpload(PccFileSpec, Solmevex_Strings.PccRemoteFileName, ushort.MaxValue))
                            {
                                // fileTransferWasSuccessful_ is set only when OpFileUpload returns
                                // true; the failure branch leaves it as it was.
                                fileTransferWasSuccessful_ = true;
                                log.Info("WindowMain.ExecutedUploadFileCommand [File " + PccFileSpec + " uploaded successfully to Medina]");
                                statusTextBlock.Text = Solmevex_Strings.IdleText;
                            }
                            else
                            {
                                // Restores the level saved before the transfer was started, so a
                                // suppressed logging level does not outlast a transfer that failed
                                // to start.
                                SetLoggingLevel(OldLoggingLevel, true, true);
                                log.Error("WindowMain.ExecutedUploadFileCommand [Call to OpFileUpload NOT successful]");
                                Session.PollRetry = true; 
                                MessageBox.Show(Solmevex_Strings.UploadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }
                else
                {
                    log.Error(Solmevex_Strings.UploadTempFileErrorPrefix + App.GetUserAppDataPath() + " - operation aborted");
                    MessageBox.Show(Solmevex_Strings.UploadTempFileErrorPrefix + App.GetUserAppDataPath(), AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Opens the RTU time dialog as a modal child of this window and waits until it closes. The
        /// dialog's result is not acted on here.
        /// </summary>
        private void ExecutedSetRtuTimeCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowSetRtuTime wSetRtuTime = new WindowSetRtuTime(this);
            wSetRtuTime.Owner = this;
            wSetRtuTime.ShowInTaskbar = false;
            bool? result = wSetRtuTime.ShowDialog();
        }

        /// <summary>
        /// The menu item's checked state selects the action. A checked item with no calibration
        /// window open creates the window and shows it modally. An unchecked item with a window
        /// still referenced closes that window and drops the reference.
        /// </summary>
        private void ExecutedCalibrateSubmersionSensor(object sender, ExecutedRoutedEventArgs e)
        {
            if (menuItemSubmersionCalibration.IsChecked)
            {
                if (SubmersionCalibrationWindow == null)
                {
                    // The item is unchecked before ShowDialog blocks, so it already reads
                    // unchecked while the calibration window is open.
                    menuItemSubmersionCalibration.IsChecked = false;
                    SubmersionCalibrationWindow = new WindowSubmersionCalibration();
                    SubmersionCalibrationWindow.Owner = this;
                    SubmersionCalibrationWindow.ShowInTaskbar = false;
                    // Subscribing to Closing lets submersionCalibrationWindow_Closing run when the
                    // user closes the modal window.
                    SubmersionCalibrationWindow.Closing += new System.ComponentModel.CancelEventHandler(submersionCalibrationWindow_Closing);
                    SubmersionCalibrationWindow.ShowDialog();
                }
            }
            else if (SubmersionCalibrationWindow != null && !menuItemSubmersionCalibration.IsChecked)
            {
                // Clearing the reference after Close means the next checked command creates a
                // fresh window instead of reusing the closed one.
                menuItemSubmersionCalibration.IsChecked = false;
                SubmersionCalibrationWindow.Close();
                SubmersionCalibrationWindow = null;
            }
        }

        /// <summary>
        /// Does nothing when executed.
        /// </summary>
        private void ExecutedBlankCommandConnected(object sender, ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Does nothing when executed.
        /// </summary>
        private void ExecutedBlankCommandNotConnected(object sender, ExecutedRoutedEventArgs e)
        {

        }

        /// <summary>
        /// The four diagnostics commands differ only in the remote file name they pass to
        /// DoSelectiveDiagsUpload.
        /// </summary>
        private void ExecutedUploadRtuDiagsCommand(object sender, ExecutedRoutedEventArgs e)
        {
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
            // Lets the user pick a local firmware file; the remaining steps run only if the dialog
            // returns true.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = Solmevex_Strings.FirmwareUpgradeFileFilter;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.FileName = "";

            // ShowDialog returns a bool?, so comparing with true treats both false and null as a
            // cancelled dialog.
            if (dlg.ShowDialog() == true)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        OldLoggingLevel = GetLoggingLevel();

                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, false, false);
                        }
                        Session.PollRetry = false;
                        // OpFileDownload takes the local source first and the remote name second,
                        // so the chosen file is sent to the unit under the upgrade file name.
                        if (Session.OpFileDownload(dlg.FileName, Solmevex_Strings.UpgrdRemoteFileName, ushort.MaxValue))
                        {
                            statusTextBlock.Text = Solmevex_Strings.UpgrdText;

                            // This flag is set only after the download has started, which marks
                            // the running transfer as a firmware upgrade.
                            _IsFirmwareDownload = true;
                            // Puts the progress bar in determinate mode with a zero range and a
                            // zero value.
                            operationProgress.IsIndeterminate = false;
                            operationProgress.Minimum = 0;
                            operationProgress.Maximum = 0;
                            operationProgress.Value = 0;

                            log.Info("Performing firmware upgrade with file " + dlg.FileName + " (firmware download started)");
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(OldLoggingLevel, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBoxResult result = MessageBox.Show(Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // This message is reached when the unit is not ready and also when an operation is
                // already in progress, although the log line mentions only the ready flag.
                MessageBox.Show(Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("User tried to upgrade firmware when 'TalnoVelConnectedAndReady' flag is false");
            }
        }

        /// <summary>
        /// Sends a user-chosen PEM file to the unit under the PEM remote file name. It uses the
        /// same guard and logging steps as the firmware upgrade.
        /// </summary>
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
                        OldLoggingLevel = GetLoggingLevel();

                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, false, false);
                        }
                        Session.PollRetry = false; 
                        if (Session.OpFileDownload(dlg.FileName, Solmevex_Strings.PointPemRemoteFileName, ushort.MaxValue))
                        {
                            // Unlike the firmware path, this path sets no download flag; it
                            // changes only the status text and the progress bar.
                            statusTextBlock.Text = Solmevex_Strings.PemUploading;

                            operationProgress.IsIndeterminate = false;
                            operationProgress.Minimum = 0;
                            operationProgress.Maximum = 0;
                            operationProgress.Value = 0;

                            log.Info("Performing PEM update with file " + dlg.FileName + " (PEM download started)");
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(OldLoggingLevel, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBoxResult result = MessageBox.Show(Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                MessageBoxResult resultNotReady = MessageBox.Show(Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("User tried to update PEM file when 'TalnoVelConnectedAndReady' flag is false");
            }
        }

        /// <summary>
        /// ConfigWasSaved also calls this handler, with null event arguments, which works because e
        /// is never read.
        /// </summary>
        private void ExecutedSaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // When _IsSettingChange is set, saving writes through SavePcc and
            // WriteConfig is skipped.
            if (_IsSettingChange)
            {
                SaveFileAs(WindowMain.SavePccAs.WriteToFile);
                return;
            }

            WriteConfig();
        }

        /// <summary>
        /// Asks about unsaved changes, then opens the new-configuration dialog and builds the
        /// configuration only when the dialog result is true.
        /// </summary>
        private void ExecutedNewCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (ConfigWasSaved())
            {
                WindowNewConfig w = new WindowNewConfig(true);
                bool? result = w.ShowDialog();
                // The colour, stack and modem come from the saved application settings, not from
                // properties of the dialog object.
                if (w.DialogResult == true)
                {
                    GetNewConfiguration(
                        Solmevex.Properties.Settings.Default.ColourToConfigure,
                        Solmevex.Properties.Settings.Default.StackToConfigure,
                        Solmevex.Properties.Settings.Default.ModemToConfigure);
                }
            }
        }

        /// <summary>
        /// After an OK confirmation, writes a small command file to the user app data folder and
        /// sends it to the unit under the configuration's remote name.
        /// </summary>
        private void ExecutedSleepRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // For an OK/Cancel message box, closing the box without choosing also returns Cancel,
            // so only an explicit OK continues.
            MessageBoxResult result = MessageBox.Show(Solmevex_Strings.SleepText, AppHelper.GetAppHelper().Product + Solmevex_Strings.WarningCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            // folderPath holds a file path: a file named rtusleepreset inside the user app data
            // folder, which is created or overwritten below.
            string folderPath = App.GetUserAppDataPath() + @"\rtusleepreset";
            // The file is written before the connection is checked, so it is recreated even when
            // the download is refused further down.
            StreamWriter strWriter = new StreamWriter(folderPath);
            try
            {
                strWriter.WriteLine("Z2007");
                strWriter.WriteLine("evento Module Reset initiated from command line.");
                // {0} is replaced with the PccVersion of PointConfig.
                strWriter.WriteLine("Nurse calling routine run by user - This machine: {0}", PointConfig.PccVersion);
                strWriter.WriteLine("sleeprtu");
            }
            finally
            {
                // The finally block disposes the writer even if a WriteLine throws, which flushes
                // and releases the file before it is sent.
                if (strWriter != null)
                    strWriter.Dispose();
            }


            // Only a ready unit with no operation in progress is sent the file; every other case
            // falls through to the not-operational message at the end.
            if (TalnoVelConnectedAndReady)
            {
                if (!Session.OperationInProgress)
                {
                    if (folderPath != null)
                    {
                        OldLoggingLevel = GetLoggingLevel();


                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, false, false);
                        }
                        Session.PollRetry = false; 
                        // The command file is sent under the same remote name that the
                        // configuration download uses.
                        if (Session.OpFileDownload(folderPath, Solmevex_Strings.PccRemoteFileName, ushort.MaxValue))
                        {
                            statusTextBlock.Text = Solmevex_Strings.DownloadingFileToPointText;
                            // The sleep download sets the same _IsConfigDownload flag as a
                            // configuration download.
                            _IsConfigDownload = true;
                            log.Info("Downloading sleepRTU commands to RTU using file " + folderPath + " (sleep command download started)");
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(OldLoggingLevel, true, true);
                            Session.PollRetry = true; 

                            log.Error("Call to OpFileDownload was NOT successful");

                            MessageBox.Show(Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show( "TEMP FOLDER NOT FOUND = " + App.GetUserAppDataPath(), AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        log.Error("TEMP FOLDER NOT FOUND = " + App.GetUserAppDataPath() + " - sleep command not sent");
                        return;
                    }
                }
            }

            // This message is reached when the unit is not ready or is busy with another
            // operation.
            MessageBoxResult result2 = MessageBox.Show(Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            log.Error("User tried to download sleepRTU commands when 'TalnoVelConnectedAndReady' flag is false");
        }

        /// <summary>
        /// Asks for confirmation, sets the unit's operational state to Sleeping, then calls
        /// SetRtuState.
        /// </summary>
        private void ExecutedSuspendRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(Solmevex_Strings.SuspendProtocolText, AppHelper.GetAppHelper().Product + Solmevex_Strings.OperationSucceededCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }

            log.Info("WindowMain.ExecutedSuspendRTUCommand [Suspending RTU]");
            // The boolean result of OpSetOperationalState is not checked; SetRtuState runs whether
            // or not the call succeeds.
            Session.OpSetOperationalState( OperationalState.Sleeping ); 
            SetRtuState();
        }

        /// <summary>
        /// Resumes the unit without a confirmation prompt, then calls SetRtuState.
        /// </summary>
        private void ExecutedResumeRTUCommand(object sender, ExecutedRoutedEventArgs e)
        {
            log.Info("WindowMain.ExecutedResumeRTUCommand [Resuming RTU]");
            bool r = Session.OpSetOperationalState( OperationalState.Running ); 
            SetRtuState();
        }

        private void ExecutedMenuOpenCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Another configuration is opened only when ConfigWasSaved returns true.
            if (ConfigWasSaved())
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                // The first filter entry shows only .pcc files; FilterIndex 1 selects it, and the
                // second entry allows any file.
                dlg.Filter = "Point configuration files (*.pcc)|*.pcc|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == true)
                {
                    OpenPointConfigFile(dlg.FileName);
                }
            }
        }

        private void ExecutedMenuSaveAsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileAs(SavePccAs.WriteToFile);
        }

        /// <summary>
        /// Both export commands write a zip archive through ExportPack; the filters differ only in
        /// the suggested extension and the dialog title.
        /// </summary>
        private void ExecutedMenuExportAsPakCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ExportPack("PAK files (*.pak)|*.pak|All Files (*.*)|*.*", "Export as PAK");
        }

        private void ExecutedMenuExportWitsPackCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ExportPack("WITS pack files (*.zip)|*.zip|All Files (*.*)|*.*", "Export WITS pack");
        }

        /// <summary>
        /// Opens a configuration file of any release and saves it as a file of this release.
        /// </summary>
        private void ExecutedMenuConvertConfigurationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (ConfigWasSaved())
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Point configuration files (*.pcc)|*.pcc|All Files (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                // The && short-circuits, so OpenPointConfigFile runs only after the dialog returns
                // true, and the save prompt appears only when the open returns true.
                if (dlg.ShowDialog() == true && OpenPointConfigFile(dlg.FileName))
                {
                    SaveFileAs(SavePccAs.WriteToFile);
                }
            }
        }

        /// <summary>
        /// Closing goes through the window's normal close path instead of ending the application
        /// directly.
        /// </summary>
        private void ExecutedMenuExitCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // windowMain_Closing asks about unsaved changes and may keep the window open.
            Close();
        }

        private void ExecutedDownloadFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The configuration being edited is written to the user app data folder and that file
            // is downloaded under the configuration's remote name.
            string localFileSpec = App.GetUserAppDataPath() + Solmevex_Strings.PccRemoteFileName;
            // The configuration is written before the connection is checked, so the local file is
            // refreshed even when the download does not start.
            PointConfigurationSerializer.WriteTalnoVelConfiguration(localFileSpec, PointConfig);

            // Without a ready unit and an idle session, control drops to the not-operational
            // message below.
            if (TalnoVelConnectedAndReady)
            {
                if (!Session.OperationInProgress)
                {
                    OldLoggingLevel = GetLoggingLevel();
                    if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                    {
                        SetLoggingLevel(SuppressedLoggingLevel, false, false);
                    }
                    Session.PollRetry = false;
                    if (Session.OpFileDownload(localFileSpec, Solmevex_Strings.PccRemoteFileName, ushort.MaxValue))
                    {
                        statusTextBlock.Text = Solmevex_Strings.DownloadingFileToPointText;
                        // This flag marks the running transfer as a configuration download once
                        // OpFileDownload has returned true.
                        _IsConfigDownload = true;
                        log.Info("Downloading configuration to RTU using file " + localFileSpec + " (configuration download started)");
                        return;
                    }
                    else
                    {
                        SetLoggingLevel(OldLoggingLevel, true, true);
                        Session.PollRetry = true;

                        log.Error("Call to OpFileDownload was NOT successful");

                        MessageBox.Show(Solmevex_Strings.DownloadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }

            MessageBox.Show(Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            log.Error("User tried to download the configuration when 'TalnoVelConnectedAndReady' flag is false");
        }

        #endregion

        /// <summary>
        /// Packs the configuration being edited, as a configuration file, into a zip archive the
        /// user names.
        /// </summary>
        private void ExportPack(string filter, string title)
        {
            // OverwritePrompt makes the save dialog ask before an existing archive is replaced.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = filter;
            dlg.Title = title;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.OverwritePrompt = true;
            if (dlg.ShowDialog() == true)
            {
                // The temporary file takes its name from the chosen archive. For example, choosing
                // C:\out\site.pak writes site.pcc in the temp folder, and that file becomes the
                // archive entry site.pcc.
                string pccFileSpec = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(dlg.FileName) + ".pcc");
                try
                {
                    PointConfigurationSerializer.WriteTalnoVelConfiguration(pccFileSpec, PointConfig);
                    // The dialog has already asked about overwriting.
                    File.Delete(dlg.FileName);
                    // ZipFile.Open in Create mode throws an IOException when the file already
                    // exists. The delete above therefore lets a confirmed overwrite succeed, and
                    // File.Delete does not throw when no such file exists.
                    using (ZipArchive zip = ZipFile.Open(dlg.FileName, ZipArchiveMode.Create))
                    {
                        // The archive holds exactly one entry, named after the temporary .pcc file
                        // with no folder path.
                        zip.CreateEntryFromFile(pccFileSpec, Path.GetFileName(pccFileSpec));
                    }
                    // The temporary file is removed only after the using block has disposed the
                    // archive, which finishes writing the zip.
                    File.Delete(pccFileSpec);
                    log.Info("Configuration exported to " + dlg.FileName);
                }
                catch (Exception ex)
                {
                    // Any exception from writing, deleting or zipping is caught here, logged in
                    // full and shown to the user with its message.
                    log.Error("Unable to export the configuration to " + dlg.FileName);
                    log.Error(ex.ToString());
                    MessageBox.Show("Unable to export the configuration to " + dlg.FileName + "." + Environment.NewLine + ex.Message, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Uploads one diagnostics file of the RTU to a file the user names.
        /// </summary>
        private void DoSelectiveDiagsUpload(string remoteFileName)
        {
            // Suggests a .txt name, asks where to save it, and then fetches the named remote file
            // into that location.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "Diagnostic files (*.txt)|*.txt|All Files (*.*)|*.*";
            dlg.Title = "Save Diagnostic file as";
            // The suggested name is the remote name without its extension, then an underscore, the
            // GetTimeNow text and .txt. For example, a remote name diag.log becomes diag_ followed
            // by that time text and .txt.
            dlg.FileName = Path.GetFileNameWithoutExtension(remoteFileName) + "_" + GetTimeNow() + ".txt";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.OverwritePrompt = true;
            if (dlg.ShowDialog() == true)
            {
                // DiagFileSpec is updated as soon as the user confirms the dialog, even if the
                // readiness check below then stops the upload.
                DiagFileSpec = dlg.FileName;
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        OldLoggingLevel = GetLoggingLevel();
                        if (Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, false, false);
                        }
                        Session.PollRetry = false;
                        // The remote diagnostics file is uploaded into the file the user chose.
                        if (Session.OpFileUpload(DiagFileSpec, remoteFileName, ushort.MaxValue))
                        {
                            // syncTime_ is set only after a successful start; the failure branch
                            // leaves it unchanged.
                            syncTime_ = true;
                            statusTextBlock.Text = "Fetching diagnostic file " + remoteFileName;
                            log.Info("Fetching diagnostic file " + remoteFileName + " to " + DiagFileSpec);
                            return;
                        }
                        else
                        {
                            SetLoggingLevel(OldLoggingLevel, true, true);
                            Session.PollRetry = true;
                            log.Error("Call to OpFileUpload was NOT successful");
                            MessageBox.Show(Solmevex_Strings.UploadFileToPointFailureText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }
                }

                // This message is reached when the unit is not ready or another operation is in
                // progress.
                MessageBox.Show(Solmevex_Strings.NotOperationalText, AppHelper.GetAppHelper().Product + Solmevex_Strings.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                log.Error("User tried to upload diagnostics when 'TalnoVelConnectedAndReady' flag is false");
            }
        }

        /// <summary>
        /// True when the configuration being edited may be left: it has no unsaved change, the
        /// user saved it, or the user chose not to save it.
        /// </summary>
        private bool ConfigWasSaved()
        {
            // With no configuration loaded, or a clean one, the method returns true without
            // prompting.
            if (PointConfig == null || !PointConfig.Dirty)
            {
                return true;
            }
            // Yes saves first, No continues without saving, and Cancel stops the calling command.
            MessageBoxResult result = MessageBox.Show("The configuration has unsaved changes.\r\n\r\nSave them first?", AppHelper.GetAppHelper().Product + Solmevex_Strings.WarningCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Cancel)
            {
                return false;
            }
            if (result == MessageBoxResult.Yes)
            {
                // A save that was cancelled or failed leaves the configuration dirty.
                ExecutedSaveCommand(this, null);
                return !PointConfig.Dirty;
            }
            // The No choice reaches this line, so the caller continues with the unsaved changes
            // still in PointConfig.
            return true;
        }

        /// <summary>
        /// Saves the configuration to its file; one that has no file yet is saved as a new file.
        /// </summary>
        private void WriteConfig()
        {
            // A null or empty file spec sends the save through the Save As path, which asks the
            // user for a file.
            if (string.IsNullOrEmpty(PointConfigFileSpec))
            {
                SaveFileAs(SavePccAs.WriteToFile);
                return;
            }
            // A configuration that already has a file spec is written straight to that file.
            TransferConfigurationFile(PointConfigFileSpec, true);
        }

        /// <summary>
        /// Starts a new configuration of the given colour, stack and modem. The names are those of
        /// ColourType and StackType; a name outside them gives the enum's first member.
        /// </summary>
        private void GetNewConfiguration(string colour, string stack, ModemType modem)
        {
            ColourType colourType;
            StackType stackType;
            // The generic Enum.TryParse is case-sensitive and also accepts numeric text. When the
            // text does not parse, it leaves colourType at the enum's zero value; for example,
            // "blue" in lower case does not match Blue.
            Enum.TryParse(colour, out colourType);
            Enum.TryParse(stack, out stackType);
            PointConfiguration pc;
            // Every colourType other than Blue or Green, including an unparsed one that is
            // neither, builds an orange configuration.
            switch (colourType)
            {
                case ColourType.Blue:
                    pc = new PointConfigurationBlue(stackType, modem);
                    break;
                case ColourType.Green:
                    pc = new PointConfigurationGreen(stackType, modem);
                    break;
                default:
                    pc = new PointConfigurationOrange(stackType, modem);
                    break;
            }
            // A new configuration has no file yet, so a save asks for one.
            PointConfigFileSpec = null;
            // Clearing _IsSettingChange makes the next save command go through WriteConfig, which
            // sees the null file spec and asks for a file name.
            _IsSettingChange = false;
            // The new configuration is built and both file fields are reset before SetNewConfig
            // receives it.
            SetNewConfig(pc);
        }
    }
}
