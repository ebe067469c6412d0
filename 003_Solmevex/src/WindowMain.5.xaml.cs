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
        private void LoadCurrentConfiguration()
        {
            // Passing false leaves the dirty flag and title as they are, so reloading does not
            // count as a save.
            TransferConfigurationFile(PointConfigFileSpec, false);
            log.Info("Point configuration " + PointConfigFileSpec + " opened successfully");
        }
        /// <summary>
        /// Returns true only when a point configuration file was saved and became the current file.
        /// Returns false for a CSV export, even a successful one, and when the dialog is cancelled.
        /// </summary>
        private bool SaveFileAs(ccaf1d8739d769a42f78f22b77ea5330d fileKind)
        {
            bool result = false;
            Microsoft.Win32.SaveFileDialog saveConfigFileDialog = new Microsoft.Win32.SaveFileDialog();
            if (ccaf1d8739d769a42f78f22b77ea5330d.c0b7059013ef0d31df78d4160a1080340 == fileKind)
            {
                saveConfigFileDialog.Filter = "Point configuration files (*.pcc)|*.pcc|All Files (*.*)|*.*";
                saveConfigFileDialog.Title = "Save Point configuration file as";
                saveConfigFileDialog.FileName = "PointConfig.pcc";
            }
            else if (ccaf1d8739d769a42f78f22b77ea5330d.c14faced2f6af09f47c52f95d6b7e4045 == fileKind)
            {
                saveConfigFileDialog.Filter = "CSV files (*.csv)|*.csv|All Files (*.*)|*.*";
                saveConfigFileDialog.Title = "Save CSV file as";
                saveConfigFileDialog.FileName = "CSV.csv";
            }
            // FilterIndex is 1-based, so this selects the first filter listed above.
            saveConfigFileDialog.FilterIndex = 1;
            saveConfigFileDialog.RestoreDirectory = true;
            saveConfigFileDialog.OverwritePrompt = true;
            // ShowDialog returns bool?, so comparing with true treats null and false as a cancel.
            if (true == saveConfigFileDialog.ShowDialog())
            {
                if (ccaf1d8739d769a42f78f22b77ea5330d.c0b7059013ef0d31df78d4160a1080340 == fileKind)
                {
                    PointConfigFileSpec = saveConfigFileDialog.FileName;
                    // Passing true clears the dirty state and refreshes the title once the write
                    // completes.
                    TransferConfigurationFile(PointConfigFileSpec, true);
                    result = true;
                }
                else
                {
                    // A CSV export does not mark the configuration clean, because the point
                    // configuration itself is still unsaved.
                    TransferConfigurationFile(saveConfigFileDialog.FileName, false);
                }
            }
            return result; 
        }
        public void CheckModbusSettings(bool modbusSettingsChanged)
        {
            // The notice appears only when the read reports changed Modbus settings.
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
            // The previous path is kept so it can be restored if the read fails or throws.
            string pointConfigFileSpecSave = PointConfigFileSpec;
            bool isCurrentVersion = false;
            bool modbusSettingsChanged = false;
            PointConfigFileSpec = fileSpec;
            PointCommon.PointConfiguration pointConfiguration = null;
            try
            {
                if (PointCommon.PointConfigurationSerializer.ReadPccFile(
                    ref pointConfiguration, fileSpec, ref isCurrentVersion, ref modbusSettingsChanged))
                {
                    // The Modbus notice appears before the older-format prompt, so the user sees
                    // it even if they then decline the file.
                    CheckModbusSettings(modbusSettingsChanged);
                    if (!isCurrentVersion)
                    {
                        // No is the default button, so pressing Enter keeps the older file from
                        // being used.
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
                            c0d65851ce92b8f968a286632919cc3fd = true;
                            // The loaded configuration is marked dirty, so it counts as unsaved
                            // until the user saves it.
                            pointConfiguration.Dirty = true;
                            SetNewConfig(pointConfiguration);
                            log.Info("Point configuration " + fileSpec + " is serialized in an older format" );
                            log.Warn("Point configuration " + fileSpec + " is switched from older format to current point application format");
                            result = true;
                        }
                    }
                    else
                    {
                        c0d65851ce92b8f968a286632919cc3fd = true;
                        pointConfiguration.Dirty = true;
                        SetNewConfig(pointConfiguration);
                        log.Info("Point configuration " + fileSpec + " is serialized in an older format");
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
                // The serializer sets this flag when the file comes from a newer format. It adds a
                // hint to the error text.
                if (PointCommon.PointConfigurationSerializer.newerPccVersionDetected)
                {
                    stringBuilder.Append(Environment.NewLine + Environment.NewLine + "Perhaps a newer program release is required.");
                }
                MessageBox.Show(stringBuilder.ToString(), AppHelper.GetAppHelper().Product + " Alert", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return result;
        }
        private void TransferConfigurationFile(string fileSpec, bool markClean)
        {
            c7195c6eaf64a93580419b36db9c09094 transfer = new c7195c6eaf64a93580419b36db9c09094();
            transfer.c1e83da053ceb1eebd913e62efce06ce1 = fileSpec;
            transfer.c95356198ee0dc7346b1c605ce28994d0 = this;
            // The transfer runs on a thread-pool task, and the caller waits for it below.
            System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Factory.StartNew(transfer.cbc755e671d825b501ab6f7bdd11dbd1f);
            // This loop blocks the calling thread until the task finishes. Because of it, the
            // status check below only ever sees a completed task.
            while(!task.IsCompleted)
            {
            }
            if (task.Status == System.Threading.Tasks.TaskStatus.Faulted)
            {
                // Each inner exception is logged and shown in its own message box.
                foreach(Exception e in task.Exception.InnerExceptions)
                {
                    log.Error("Unable to load configuration " + transfer.c1e83da053ceb1eebd913e62efce06ce1);
                    log.Error(e.ToString());
                    MessageBoxResult result = MessageBox.Show("Unable to load configuration " + transfer.c1e83da053ceb1eebd913e62efce06ce1 +
                        ".\r\n\r\n" + e.Message,
                        AppHelper.GetAppHelper().Product + " Alert", MessageBoxButton.OK, MessageBoxImage.Information);

                }
                // On failure the method returns early, so the file is not marked clean and the
                // success line is not logged.
                return;
            }
            else // task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion
            { 
                if (markClean)
                {
                    cd4f534a3e5df01fd9abd56e35b5234b9.Dirty = false;
                    c0d65851ce92b8f968a286632919cc3fd = false;
                    UpdateTitle();
                }
            }
            log.Info("Configuration data imported/exported with " + transfer.c1e83da053ceb1eebd913e62efce06ce1 + ".");
        }
        private void SaveDiagnosticFile(string diagnosticId)
        {
            Microsoft.Win32.SaveFileDialog saveDiagFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveDiagFileDialog.Filter = "Diagnostic files (*.txt)|*.txt|All Files (*.*)|*.*";
            saveDiagFileDialog.Title = "Save Diagnostic file as";
            // With id "HW" and a time text "T", the suggested name is "HW_point_T.txt".
            saveDiagFileDialog.FileName = diagnosticId + "_" + String.Format("point_{0}.txt", GetTimeNow());
            saveDiagFileDialog.FilterIndex = 1;
            saveDiagFileDialog.RestoreDirectory = true;
            saveDiagFileDialog.OverwritePrompt = true;
            if (true == saveDiagFileDialog.ShowDialog())
            {
                c301eda319a1fea020287511acec0f881 = false;
                // If the id matches none of the four diagnostic ids, the remote path stays empty.
                string remoteFileSpec = "";
                if (diagnosticId == PointCommon.Diagnostic.Diagnostic.HardwareID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointTxtDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.MonitorDataID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointCsvDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.FwVersionID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointFwDefaultDest;
                else if (diagnosticId == PointCommon.Diagnostic.Diagnostic.SwVersionID(false))
                    remoteFileSpec = Session.ApplicationConstants.PointSwDefaultDest;
                DiagFileSpec = saveDiagFileDialog.FileName;

                if (DiagFileSpec != null)
                {
                    // The fetch only runs when the point is connected and no other session
                    // operation is in progress. Otherwise the method returns with no message.
                    if (TalnoVelConnectedAndReady)
                    {
                        if (!Session.OperationInProgress)
                        {
                            // The current logging level is saved before it may be suppressed, so
                            // it can be put back later.
                            c21497ed2c61cafda7ce3ad3a33453b43 = GetLoggingLevel();
                            if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                            {
                                SetLoggingLevel(c9913067c8c02ea3ea04a87479e299f93, false, false); // suppress logging
                            }
                            c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;
                            if (Session.OpFileUpload(DiagFileSpec, remoteFileSpec, Session.ApplicationConstants.PointRequestRetryAmount))
                            {
                                c301eda319a1fea020287511acec0f881 = true;
                                log.Info($"Success fetching {diagnosticId} file from point to location {DiagFileSpec}.");
                                c7958baa188f10c5c9c40f0aa8a318a6f.Text = "Diagnostic file fetched successfully";
                            }
                            else
                            {
                                // This restores the logging level saved before the upload.
                                SetLoggingLevel(c21497ed2c61cafda7ce3ad3a33453b43, false, false); // reset log level
                                c7e3d61e6b016bf79580a1b77bd1f8a52.PollRetry = true;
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
                    log.Error("File spec for saving diagnostic file was null");
                    MessageBoxResult result = MessageBox.Show("Unable to determine location given by user.", AppHelper.GetAppHelper().Product + " Alert",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
