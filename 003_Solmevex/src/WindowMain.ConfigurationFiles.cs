/*
 * Saves, opens and exports the window's point configuration, and fetches diagnostic files from the
 * connected point, with a file dialog in front of each step. SaveFileAs and
 * LoadCurrentConfiguration both go through TransferConfigurationFile. It runs
 * ConfigurationTransfer.Transfer on a worker task and waits for it before updating the dirty state
 * and the title. OpenPointConfigFile reads a .pcc file, may ask the user to accept an older
 * format, and passes the result to SetNewConfig. PointConfigFileSpec is shared state: the save and
 * open paths change it first and put the previous value back on each failure path.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Solmevex
{
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// What SaveFileAs writes: the point configuration file, or a CSV file.
        /// </summary>
        public enum SavePccAs
        {
            /// <summary>
            /// WriteToFile saves a .pcc file, which becomes the current configuration path on
            /// success; WriteToCsv only picks a .csv target and leaves the current path alone.
            /// </summary>
            WriteToFile,
            WriteToCsv
        }

        /// <summary>
        /// Writes the window's configuration to FileSpec; TransferConfigurationFile runs it on a
        /// worker task.
        /// </summary>
        private class ConfigurationTransfer
        {
            /// <summary>
            /// Set by TransferConfigurationFile before the task starts, and read again there for
            /// log and error messages.
            /// </summary>
            public string FileSpec;
            public WindowMain MainWindow;

            public void Transfer()
            {
                // Runs on the worker thread and reads MainWindow.PointConfig from there, while the
                // calling thread waits in TransferConfigurationFile.
                PointCommon.PointConfigurationSerializer.WriteTalnoVelConfiguration(FileSpec, MainWindow.PointConfig);
            }
        }

        private void LoadCurrentConfiguration()
        {
            // markClean is false, so writing back to the current path leaves Dirty,
            // _IsSettingChange and the title unchanged; the returned success flag is not checked
            // here.
            TransferConfigurationFile(PointConfigFileSpec, false);
            log.Info("Point configuration " + PointConfigFileSpec + " opened successfully");
        }
        private bool SaveFileAs(SavePccAs fileKind)
        {
            bool result = false;
            Microsoft.Win32.SaveFileDialog saveConfigFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The filter, title and suggested name depend on fileKind.
            if (SavePccAs.WriteToFile == fileKind)
            {
                saveConfigFileDialog.Filter = "Point configuration files (*.pcc)|*.pcc|All Files (*.*)|*.*";
                saveConfigFileDialog.Title = "Save Point configuration file as";
                saveConfigFileDialog.FileName = "PointConfig.pcc";
            }
            else if (SavePccAs.WriteToCsv == fileKind)
            {
                saveConfigFileDialog.Filter = "CSV files (*.csv)|*.csv|All Files (*.*)|*.*";
                saveConfigFileDialog.Title = "Save CSV file as";
                saveConfigFileDialog.FileName = "CSV.csv";
            }
            // FilterIndex is 1-based, so this selects the first filter, the .pcc or .csv entry.
            saveConfigFileDialog.FilterIndex = 1;
            saveConfigFileDialog.RestoreDirectory = true;
            saveConfigFileDialog.OverwritePrompt = true;
            // ShowDialog returns bool?, and comparing with true treats both false (Cancel) and
            // null as no choice, leaving result false.
            if (true == saveConfigFileDialog.ShowDialog())
            {
                if (SavePccAs.WriteToFile == fileKind)
                {
                    // The previous path is kept so it can be restored if the write fails.
                    string pointConfigFileSpecSave = PointConfigFileSpec;
                    // The path is switched before the write, so a successful save makes the chosen
                    // file the current configuration, and TransferConfigurationFile then clears
                    // Dirty and refreshes the title.
                    PointConfigFileSpec = saveConfigFileDialog.FileName;
                    result = TransferConfigurationFile(PointConfigFileSpec, true);
                    if (!result)
                    {
                        PointConfigFileSpec = pointConfigFileSpecSave;
                    }
                }
                else
                {
                    // The CSV branch leaves PointConfigFileSpec and the dirty state unchanged, and
                    // its outcome is not stored in result, so this method returns false for CSV
                    // whatever happens.
                    TransferConfigurationFile(saveConfigFileDialog.FileName, false);
                }
            }
            return result; 
        }
        public void CheckModbusSettings(bool modbusSettingsChanged)
        {
            // Only shows a notice; no settings are changed here.
            if (modbusSettingsChanged)
            {
                MessageBox.Show("New Modbus channel settings.\r\n" +
                    "These will take effect next time the Modbus Master Service starts.\r\n" +
                    "To change the Modbus Master Service use the Services tool.\r\n" +
                    "\r\nAlso reset LWord AI3.Low to ensure zero demand on startup",
                    "Modbus", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        private bool OpenPointConfigFile(string fileSpec)
        {
            bool result = false;
            // The previous path is kept so it can be restored if the read fails or throws, or the
            // older-format file is declined.
            string pointConfigFileSpecSave = PointConfigFileSpec;
            bool isCurrentVersion = false;
            bool modbusSettingsChanged = false;
            // The new path is set before reading, so it stays only if the file is accepted; each
            // failure, throw or decline below puts the old one back.
            PointConfigFileSpec = fileSpec;
            PointCommon.PointConfiguration pointConfiguration = null;
            try
            {
                // ReadPccFile fills pointConfiguration and reports, through the ref flags, whether
                // the file is in the current format and whether its Modbus settings changed; a
                // false return means nothing is loaded.
                if (PointCommon.PointConfigurationSerializer.ReadPccFile(
                    ref pointConfiguration, fileSpec, ref isCurrentVersion, ref modbusSettingsChanged))
                {
                    // The Modbus notice comes before any format prompt, so it is shown even when
                    // the user then declines an older file.
                    CheckModbusSettings(modbusSettingsChanged);
                    if (!isCurrentVersion)
                    {
                        // No is the default button, so pressing Enter declines the older file and
                        // keeps the configuration already loaded.
                        if (MessageBoxResult.Yes ==
                                MessageBox.Show("Unsaved point settings changes will be lost.\r\n\r\nPoint configuration file " +
                                    fileSpec +
                                    " was saved in an older format by an earlier release of " + AppHelper.GetAppHelper().Product +
                                    "." + Environment.NewLine + Environment.NewLine +
                                    "This release of " + AppHelper.GetAppHelper().Product +
                                    " may continue to use the file, but all of its data may not be read correctly.\r\n\r\n" +
                                    "Open the configuration file, save to a new configuration file, and modify the new configuration file for the new release." +
                                    Environment.NewLine + Environment.NewLine +
                                    "Shall the point configuration file continue to be used with " + AppHelper.GetAppHelper().Product +
                                    "?",
                                    AppHelper.GetAppHelper().Product + " Compatability Alert",
                                    MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No))
                        {
                            // An accepted older file is marked dirty, so it counts as unsaved
                            // until it is written again in the current format.
                            _IsSettingChange = true;
                            pointConfiguration.Dirty = true;
                            SetNewConfig(pointConfiguration);
                            log.Info("Point configuration " + fileSpec + " is serialized in an older format" );
                            log.Warn("Point configuration " + fileSpec + " is switched from older format to current point application format");
                            result = true;
                        }
                        else
                        {
                            PointConfigFileSpec = pointConfigFileSpecSave;
                        }
                    }
                    else
                    {
                        // A current-format file matches what is on disk, so it starts clean.
                        _IsSettingChange = false;
                        pointConfiguration.Dirty = false;
                        SetNewConfig(pointConfiguration);
                        log.Info("Point configuration " + fileSpec + " is serialized in the current format");
                        result = true;
                    }
                }
                else
                {
                    PointConfigFileSpec = pointConfigFileSpecSave;
                }
            }
            catch (Exception e)
            {
                PointConfigFileSpec = pointConfigFileSpecSave;
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Unable to open point configuration file " + fileSpec +
                    "." + Environment.NewLine + Environment.NewLine + e.Message + ".");
                // newerPccVersionDetected is a static flag on the serializer, read after the
                // throw; when it is set, the message adds a hint that the file may come from a
                // newer release.
                if (PointCommon.PointConfigurationSerializer.newerPccVersionDetected)
                {
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Perhaps a newer program release is required.");
                }
                MessageBox.Show(stringBuilder.ToString(), AppHelper.GetAppHelper().Product + " Alert", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return result;
        }
        /// <summary>
        /// Returns false only when the worker task faulted, and true otherwise; markClean decides
        /// whether a success also clears the dirty state.
        /// </summary>
        private bool TransferConfigurationFile(string fileSpec, bool markClean)
        {
            ConfigurationTransfer transfer = new ConfigurationTransfer();
            transfer.FileSpec = fileSpec;
            transfer.MainWindow = this;
            // StartNew queues Transfer on a thread-pool task, so the write itself runs off the
            // calling thread.
            System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Factory.StartNew(transfer.Transfer);
            // The calling thread spins here until the task ends, so when called from the UI thread
            // the window handles no messages during the write.
            while(!task.IsCompleted)
            {
            }
            // A faulted task carries an AggregateException; each inner exception is logged and
            // shown in its own message box, and the method returns false without touching the
            // dirty state.
            if (task.Status == System.Threading.Tasks.TaskStatus.Faulted)
            {
                foreach(Exception e in task.Exception.InnerExceptions)
                {
                    log.Error("Unable to load configuration " + transfer.FileSpec);
                    log.Error(e.ToString());
                    MessageBoxResult result = MessageBox.Show("Unable to load configuration " + transfer.FileSpec +
                        ".\r\n\r\n" + e.Message,
                        AppHelper.GetAppHelper().Product + " Alert", MessageBoxButton.OK, MessageBoxImage.Information);

                }
                return false;
            }
            else // task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion
            { 
                // Only the .pcc save in SaveFileAs passes true; then Dirty, _IsSettingChange and
                // the title are brought in line with the file just written.
                if (markClean)
                {
                    PointConfig.Dirty = false;
                    _IsSettingChange = false;
                    UpdateTitle();
                }
            }
            log.Info("Configuration data imported/exported with " + transfer.FileSpec + ".");
            return true;
        }
        private void SaveDiagnosticFile(string diagnosticId)
        {
            Microsoft.Win32.SaveFileDialog saveDiagFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveDiagFileDialog.Filter = "Diagnostic files (*.txt)|*.txt|All Files (*.*)|*.*";
            saveDiagFileDialog.Title = "Save Diagnostic file as";
            // Example: an ID of abc gives abc_point_ followed by GetTimeNow() and .txt as the
            // suggested name.
            saveDiagFileDialog.FileName = diagnosticId + "_" + String.Format("point_{0}.txt", GetTimeNow());
            saveDiagFileDialog.FilterIndex = 1;
            saveDiagFileDialog.RestoreDirectory = true;
            saveDiagFileDialog.OverwritePrompt = true;
            if (true == saveDiagFileDialog.ShowDialog())
            {
                // syncTime_ is cleared once a file is chosen and set back to true only after a
                // successful upload.
                syncTime_ = false;
                string remoteFileSpec = "";
                // An ID that matches none of the four diagnostic IDs leaves remoteFileSpec as an
                // empty string, and it is still passed to the upload.
                if (diagnosticId == PointCommon.Diagnostic.Diagnostic.HardwareID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointTxtDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.MonitorDataID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointCsvDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.FwVersionID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointFwDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.SwVersionID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointSwDefaultDest;
                // DiagFileSpec holds the local target chosen in the dialog and is passed to the
                // upload below.
                DiagFileSpec = saveDiagFileDialog.FileName;

                if (DiagFileSpec != null)
                {
                    // When the point is not connected and ready, or another operation is running,
                    // the method ends here without any message.
                    if (TalnoVelConnectedAndReady)
                    {
                        if (!Session.OperationInProgress)
                        {
                            // The current level is kept so the failure branch can restore it.
                            OldLoggingLevel = GetLoggingLevel();
                            // Logging is lowered only when the SuppressLoggingOnFileTransfer
                            // setting is on; otherwise the level stays as it was.
                            if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                            {
                                SetLoggingLevel(SuppressedLoggingLevel, false, false); // suppress logging
                            }
                            Session.PollRetry = true;
                            // OpFileUpload gets the local path, the remote path and the retry
                            // count; a true return is treated as a successful fetch, which sets
                            // syncTime_ and updates the status text.
                            if (Session.OpFileUpload(DiagFileSpec, remoteFileSpec, Session.ApplicationConstants.PointRequestRetryAmount))
                            {
                                syncTime_ = true;
                                log.Info($"Success fetching {diagnosticId} file from point to location {DiagFileSpec}.");
                                statusTextBlock.Text = "Diagnostic file fetched successfully";
                            }
                            else
                            {
                                // The failure branch restores the saved logging level before
                                // reporting the error.
                                SetLoggingLevel(OldLoggingLevel, false, false); // reset log level
                                Session.PollRetry = true;
                                log.Error("Unable to fetch file from point");
                                MessageBoxResult result = MessageBox.Show("Unable to fetch last saved diagnostic file.\r\n\r\nPoint may not be communicating\r\non the network correctly.\r\n" +
                                    "Check connection, and/or reset point.",AppHelper.GetAppHelper().Product + " Alert",
                                    MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                }
                else
                {
                    // Reached only if the dialog returned true but FileName is null.
                    log.Error("File spec for saving diagnostic file was null");
                    MessageBoxResult result = MessageBox.Show("Unable to determine location given by user.", AppHelper.GetAppHelper().Product + " Alert",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
