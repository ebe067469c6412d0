/*
 * Handles the main window's reactions to RTU session events (connection, finished operation,
 * connection error, received CVs, trend steps), and restores a saved window placement from XML
 * through user32 calls. The handlers share instance flags (syncTime_, fileTransferWasSuccessful_,
 * checkFileTransferOnComplete_, appComplete, operationComplete, configComplete) that carry a
 * multi-step sequence across successive calls. One such sequence: OperationComplete writes
 * BcfVersion into the "Log Data.hl7" file and downloads it to a P2 RTU. The next completion resets
 * the RTU, and RtuConnected later uploads the file back and reads its first line into
 * PointConfig.BcfVersion. Around each transfer the log level is saved in OldLoggingLevel,
 * optionally lowered and then restored, and Session.PollRetry is switched off during transfers and
 * resets.
 */
using System;
using System.Diagnostics;
using System.Text;
using log4net;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using Medina;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using PointCommon;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;


namespace Solmevex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class WindowMain : Window, INotifyPropertyChanged
    {

        #region WINDOW PLACEMENT via PINVOKE
        #region Window Placement via PINVOKE

        /// <summary>
        /// Mirrors the Win32 RECT layout: four ints in this declaration order, which the default
        /// sequential layout of a C# struct keeps when it is marshaled.
        /// </summary>
        public struct RECT
        {
            public int Left;        // x position of upper-left corner
            public int Top;         // y position of upper-left corner
            public int Right;       // x position of lower-right corner
            public int Bottom;      // y position of lower-right corner
            /// <summary>
            /// Assigns all four edges as given; it does not check that right is at least left or
            /// bottom at least top.
            /// </summary>
            public RECT(int left, int top, int right, int bottom)
            {
                Left = left; Top = top; Right = right; Bottom = bottom;
            }
        }

        /// <summary>
        /// Mirrors the Win32 POINT layout, two ints in declaration order; Serializable only affects
        /// runtime serialization, not XmlSerializer.
        /// </summary>
        [Serializable]
        public struct POINT
        {
            public int X;
            public int Y;
            public POINT(int x, int y)
            {
                X = x; Y = y;
            }
        }

        public static partial class WindowPlacement
        {
            /// <summary>
            /// Win32 ShowWindow command values: 1 shows the window normally, 2 shows it minimized.
            /// </summary>
            private const int SW_SHOWNORMAL = 1;
            private const int SW_SHOWMINIMIZED = 2;

            /// <summary>
            /// Applies a WINDOWPLACEMENT to the window with this handle; the structure is passed by
            /// reference and only read by the call.
            /// </summary>
            [DllImport("user32.dll")]
            private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

            /// <summary>
            /// Fills a WINDOWPLACEMENT with the current placement of the window with this handle
            /// through the out parameter.
            /// </summary>
            [DllImport("user32.dll")]
            private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

            /// <summary>
            /// Turns the placement XML string into bytes so it can be read by the serializer from a
            /// MemoryStream.
            /// </summary>
            private static System.Text.Encoding enc = new UTF8Encoding();
            /// <summary>
            /// Built once and shared by every SetPlacement call, because constructing an
            /// XmlSerializer generates serialization code and is costly to repeat.
            /// </summary>
            private static System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(WINDOWPLACEMENT));

            /// <summary>
            /// Rebuilds a WINDOWPLACEMENT from XML written for that type, normalizes it and applies
            /// it to the given window handle.
            /// </summary>
            public static void SetPlacement(IntPtr windowHandle, string placementXml)
            {
                // Null or empty XML means nothing was stored, so the window keeps its current
                // placement.
                if (string.IsNullOrEmpty(placementXml))
                {
                    return;
                }

                byte[] xmlBytes = enc.GetBytes(placementXml);
                WINDOWPLACEMENT placement;

                try
                {
                    using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                    {
                        // Malformed XML or XML for another type makes Deserialize throw
                        // InvalidOperationException; the catch below swallows it and the window
                        // stays where it is.
                        placement = (WINDOWPLACEMENT)xs.Deserialize(memoryStream);
                    }

                    // Win32 requires the length field to hold the structure size before
                    // SetWindowPlacement, so it is set here whatever value the XML carried.
                    placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                    // Clears any flags stored in the XML so none of them change how the placement
                    // is applied.
                    placement.flags = 0;
                    // A window saved while minimized comes back in its normal state instead:
                    // showCmd 2 becomes 1, while any other value such as 3 stays as it is.
                    placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                    SetWindowPlacement(windowHandle, ref placement);
                }
                catch (System.InvalidOperationException)
                {
                }
            }
        }
        #endregion Window Placement via PINVOKE
        #endregion WINDOW PLACEMENT via PINVOKE

        #region UI Handlers

        /*----------------------------------------------------------------------------------*\
         * UI Handlers
        \*----------------------------------------------------------------------------------*/

        /*----------------------------------------------------------------------------------*\
         * Function to Execute when RTU is ready for communications
        \*----------------------------------------------------------------------------------*/
        private void RtuConnected()
        {
            // Set Logging preferences
            if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
            {
                // Restores the level saved in OldLoggingLevel; it is restored only when the
                // setting is on, the same condition under which it was lowered.
                SetLoggingLevel(OldLoggingLevel, false, false);
            }

            // While an auto-connected submersion calibration is running, the reconnect only
            // compares the uploaded constants file and skips the CV refresh.
            if (menuItemAutoConnect.IsChecked && SubmersionCalibrationWindow != null && SubmersionCalibrationWindow.CalibrationRunning)
            {
                SubmersionCalibrationWindow.CompareUploadedConstsFile();
            }
            else if (!syncTime_ && !fileTransferWasSuccessful_)
            {

                /*----------------------------------------------------------------------------------*\
                 * Update calibration values
                \*----------------------------------------------------------------------------------*/
                UpdateCalibrationValues();

                /*------------------------------------------------------------------------------------*\
                 * Required for trend adjust operation.
                \*------------------------------------------------------------------------------------*/
                if (NeedToConfigureTrends)
                {
                    // Resets the counter that TrendsTransfer raises by 15 on each later pass, so a
                    // new trend configuration starts from zero.
                    calibrationTimeout_ = 0;
                    SaveTrendInfo();
                }
            }
            else
            {
                log.Info("Not Updating CVs");
                // Reached when either syncTime_ or fileTransferWasSuccessful_ is set; clearing
                // syncTime_ means a time sync skips the CV update only once.
                syncTime_ = false;
            }

            // The HL7 upload runs only when the RTU is awake and the previous transfer was flagged
            // as successful.
            if (!RtuAsleep && fileTransferWasSuccessful_)
            {
                OperationProgress();

                // Both flags are cleared before the upload starts so that a later connection does
                // not run it again.
                checkCV_ = false;
                fileTransferWasSuccessful_ = false;

                // Only P2 RTUs take part in the HL7 file round trip; other stacks go straight on
                // to the final steps below.
                if (ConnectedRtuStack == PointCommon.StackType.P2)
                {
                    // Saves the current level first so the failure path below, or a later handler,
                    // can put it back.
                    OldLoggingLevel = GetLoggingLevel();

                    if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                    {
                        SetLoggingLevel(SuppressedLoggingLevel, false, false);
                    }

                    Session.PollRetry = false;

                    // The file name is appended directly, so GetUserAppDataPath must already end
                    // with a path separator.
                    string pathToHl7 = App.GetUserAppDataPath() + "Log Data.hl7";
                    /*----------------------------------------------------------------------------------*\
                     * Get the HL7 file
                    \*----------------------------------------------------------------------------------*/
                    if (Session.OpFileUpload(pathToHl7, PointCommon.PointConfiguration.SourceLogDataHL7Path, 0))
                    {
                        // Tells a later RtuConnected call to check the uploaded file's contents.
                        checkFileTransferOnComplete_ = true;
                        log.Info("Uploaded File; Size = " + pathToHl7 + " bytes");

                        statusTextBlock.Text = "Upload Successful";
                    }
                    else
                    {
                        // On failure the saved log level is restored right away, since no later
                        // handler will see a transfer to finish.
                        SetLoggingLevel(OldLoggingLevel, false, false);
                        log.Error("Upload failure");
                        Session.PollRetry = false;  // Stop the retries.
                        MessageBoxResult result = MessageBox.Show("File transfer failed.\nSolmevex will now try resetting the RTU and reboot.",
                                            AppHelper.GetAppHelper().Product,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            else if (checkFileTransferOnComplete_)
            {
                // Cleared before the check so each upload is verified only once.
                checkFileTransferOnComplete_ = false;
                log.Info("File transfer flag set; Checking...");
                String destpath = App.GetUserAppDataPath() + "Log Data.hl7";
                // A missing file only brings up a warning dialog; PointConfig.BcfVersion keeps its
                // previous value.
                if (!File.Exists(destpath))
                {
                    log.Warn("File Name: " + destpath + "; Does Not Exist.");
                    MessageBoxResult result = MessageBox.Show("File Name: " + destpath +
                                        "; Does Not Exist.\nReset the RTU this one more time, before exiting," +
                                        " to delete CV values?" +
                                        "\nIf in doubt, click Yes.",
                                        AppHelper.GetAppHelper().Product + " File Name Mismatch (attempt: )",
                                        MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }
                else
                {
                    string firstLineOfText;
                    // Only the first line is read; the using block closes the file before it is
                    // checked.
                    using (StreamReader firstLineReader = new StreamReader(destpath))
                    {
                        firstLineOfText = firstLineReader.ReadLine();
                    }

                    // OperationComplete writes BcfVersion as the only line of this same file, so a
                    // non-empty first line is taken as the version now on the RTU.
                    if (!String.IsNullOrEmpty(firstLineOfText))
                    {
                        PointConfig.BcfVersion = firstLineOfText;
                        log.Info("BCF in User data verified as: " + firstLineOfText + "; File Name: " + destpath + ".");
                    }
                    else
                    {
                        log.Warn("File Name: " + destpath + "; Exists, but is empty.");
                        System.Windows.MessageBox.Show("File Name: " + destpath +
                                        "; Exists, but is empty.\nDo not transfer trends, try again.",
                                        AppHelper.GetAppHelper().Product + " File is Empty",
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }

            // While trends still need configuring the window stays busy, and the idle state is
            // left to the trend steps.
            if (!NeedToConfigureTrends)
            {
                EnableOperations();
            }
            // Runs on every path through the method, so retries are on again even after the
            // failure branch above switched them off.
            Session.PollRetry = true;

            // Both the PEM file check and the time request happen after every connection,
            // whichever branch ran above.
            CheckForPemFile();
            bool success = Session.OpGetTimeLong();
            log.Debug("RtuConnected() execution end.");
        }

        /*----------------------------------------------------------------------------------*\
         * Function to execute when an operation on the RTU has finished.
        \*----------------------------------------------------------------------------------*/
        private void OperationComplete()
        {
            // Set UI preferences
            if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
            {
                // Same restore as in RtuConnected, tied to the same setting.
                SetLoggingLevel(OldLoggingLevel, false, false);
            }

            /*----------------------------------------------------------------------------------*\
             * This is for resetting the RTU when needed.
            \*----------------------------------------------------------------------------------*/
            if (appComplete)
            {
                // When appComplete is set, a finished operation is followed by a reset of the RTU;
                // the window is locked against closing and the method returns before any other
                // branch.
                statusTextBlock.Text = "OnComplete";
                operationProgress.IsIndeterminate = true;
                softRtuReset = true;
                // Window cannot be closed.
                canNotCloseWindow = true;
                Session.PollRetry = false;
                bool success = Session.OpResetRTU();
                return;

            }

            if (operationComplete)
            {
                // Operation completed, but the RTU did not reset, need to do so now
                operationComplete = false;
                // EnableOperations sets the idle text and a determinate bar; the two lines after
                // it overwrite both, so the order of these calls matters.
                EnableOperations();
                statusTextBlock.Text = "Sending Reset Command";
                operationProgress.IsIndeterminate = true;
                softRtuReset = true;
                canNotCloseWindow = true;
                Session.PollRetry = false;
                bool success = Session.OpResetRTU();
                return;
            }

            /*----------------------------------------------------------------------------------*\
             * This is for the initial setup of file transfer and reset needed for updating
             * the CVs on the RTU, if those differ from what is on the PC.
            \*----------------------------------------------------------------------------------*/
            if (configComplete)
            {
                // Cleared first so the configuration transfer starts only once per request.
                configComplete = false;

                // P2 RTUs get the version file downloaded first and are reset on the next
                // completion; other stacks are reset straight away below.
                if (PointConfig.Stack == PointCommon.StackType.P2)
                {

                    // create temp file
                    string temppath = App.GetUserAppDataPath() + "Log Data.hl7";
                    // CreateText overwrites any earlier file, so the file holds one line, the
                    // current BcfVersion.
                    StreamWriter sw = File.CreateText(temppath);
                    // add the current version to the file
                    sw.WriteLine(PointConfig.BcfVersion);
                    sw.Close();
                    log.Debug("Current Default BCV Version in " + temppath);

                    // Set the NetLogging mode for upload and reset operations
                    OldLoggingLevel = GetLoggingLevel();
                    if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                    {
                        SetLoggingLevel(SuppressedLoggingLevel, false, false);
                    }

                    Session.PollRetry = false;
                    if (Session.OpFileDownload(temppath, PointCommon.PointConfiguration.SourceLogDataHL7Path, 1))
                    {
                        statusTextBlock.Text = "Transfer Successful";
                        // Marks the download as done so the next OperationComplete call takes the
                        // reset branch above.
                        operationComplete = true;
                        log.Info("CVs Uploaded Successfully to " + temppath + ".");
                        return;
                    }

                    // On failure the saved level is restored and retries are stopped; the dialog
                    // only offers OK.
                    SetLoggingLevel(OldLoggingLevel, false, false);
                    Session.PollRetry = false;  // Stop the retries.
                    log.Error("Transfer failure");
                    MessageBoxResult result = MessageBox.Show("File transfer failed.\nSolmevex will now try resetting the RTU and reboot.",
                                        AppHelper.GetAppHelper().Product,
                                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Non-P2 path: the idle state set by EnableOperations is replaced at once by the
                // busy text and indeterminate bar before the reset is sent.
                EnableOperations();
                statusTextBlock.Text = "Transferring Calibration Constants...";
                operationProgress.IsIndeterminate = true;
                softRtuReset = true;
                canNotCloseWindow = true;
                Session.PollRetry = false;
                Session.OpResetRTU();
                return;
            }

            if (menuItemAutoConnect.IsChecked && SubmersionCalibrationWindow != null)
            {
                try
                {
                    // Builds a unique local name as temp folder plus a new GUID plus the
                    // LocalDownloadCVRTU suffix, so each constants upload gets its own file.
                    SubmersionCalibrationWindow.TempConstantsFileUp = System.IO.Path.GetTempPath() +
                        System.Guid.NewGuid().ToString() +
                        PointCommon.PointConfiguration.LocalDownloadCVRTU;
                }
                catch (Exception)
                {
                    // If building the name throws, a warning is shown and execution goes on with
                    // whatever TempConstantsFileUp held before.
                    System.Windows.MessageBox.Show("Can not access or save file due to read/write they are used by another file"
                                            , AppHelper.GetAppHelper().Product,
                                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    log.Error("Can not access or save file due to read/write they are used by another file');");
                }
                // The upload starts only when the connection is ready and no other session
                // operation is running; otherwise this call does nothing further.
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        OldLoggingLevel = GetLoggingLevel();
                        if (Solmevex.Properties.Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, false, false);
                        }
                        Session.PollRetry = false;
                        // Copies the RTU's TargetCVCGCPath file into the temp file named above.
                        if (Session.OpFileUpload(SubmersionCalibrationWindow.TempConstantsFileUp, PointCommon.PointConfiguration.TargetCVCGCPath, 1))
                        {
                            log.Info("Uploaded File; Size = " + SubmersionCalibrationWindow.TempConstantsFileDown + " bytes");
                            statusTextBlock.Text = "Constants successfully uploaded";
                            return;
                        }

                        // Failure path: restores logging, keeps retries off and reports the error.
                        SetLoggingLevel(OldLoggingLevel, false, false);
                        Session.PollRetry = false;  // Stop the retries.
                        log.Error("Upload failure;In WindowMain.xaml.cs line 132,");
                        MessageBoxResult result = MessageBox.Show("File transfer failed. Solmevex will now close."
                                            , AppHelper.GetAppHelper().Product,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }
            }
            else
            {
                // Default state of UI
                statusTextBlock.Text = "Transferring Point-Remote Controller Calibration Constants...";
                // Default branch: retries stay off and the PEM file check runs.
                Session.PollRetry = false;
                CheckForPemFile();
            }
        }

        private void RtuConnectionError()
        {
            new StringBuilder(Session.ConnectedRtu.FileExsistsName);

            // Copies the session's FileExists result into PemFileExists and logs which case
            // applied.
            if (Session.ConnectedRtu.FileExists)
            {
                PemFileExists = true;
                log.Info("File Exists according to session.conectedRtu.FileExists - WindowMain.xaml.cs RtuConnectionError()");
            }
            else
            {
                PemFileExists = false;
                log.Info("File Does Not Exists according to session.conectedRtu.FileExists - WindowMain.xaml.cs RtuConnectionError()");

            }
            // Requests the RTU time after a connection error, as RtuConnected does after a
            // connection.
            bool success = Session.OpGetTimeLong();
            log.Debug("RtuConnected() execution end.");
        }

        private void ProcessGetCVs()
        {
            // Set UI preferences
            if (Solmevex.Properties.Settings.Default.SuppressLoggingOnGetCVs)
            {
                // Uses its own setting, SuppressLoggingOnGetCVs, separate from the file-transfer
                // setting used by the other handlers.
                SetLoggingLevel(OldLoggingLevel, false, false);
            }

            if (MonitorWindow != null)
            {
                // Re-enables the expander and refreshes its items so the bound list shows the
                // newly read values.
                MonitorWindow.calibrationValuesExpander.IsEnabled = true;

                MonitorWindow.calibrationValuesExpander.Items.Refresh();
            }
            // Update the submersion calibration window
            if (SubmersionCalibrationWindow != null)
            {
                // A running submersion calibration is driven forward by each batch of CVs
                // received.
                if (SubmersionCalibrationWindow.CalibrationRunning)
                {
                    SubmersionCalibrationWindow.CalibrateSubmersionSensor();
                }
            }

        }

        private void TrendsTransfer()
        {
            if (NeedToConfigureTrends)
            {
                // Each pass adds 15, starting from the 0 set in RtuConnected; after three passes
                // it is 45.
                calibrationTimeout_ += 15;
                SaveTrendInfo();
            }
            else if (menuItemMedinaUploadTrends.IsChecked && uploadTrendsWindow != null)
            {
                // Only these three requested operations are handled; any other value leaves the
                // trends window unchanged.
                switch (uploadTrendsWindow.RequestedOperation)
                {
                    case WindowUploadTrends.RequestedOperationEnum.StackChange:
                        {
                            uploadTrendsWindow.UpdateTrendInfo();
                            break;
                        }
                    case WindowUploadTrends.RequestedOperationEnum.Scale:
                        {
                            uploadTrendsWindow.ApplyScalingIfNecessary();
                            break;
                        }
                    case WindowUploadTrends.RequestedOperationEnum.UserSensorDef:
                        {
                            uploadTrendsWindow.UpdateTrendInfo();
                            // After a sensor definition update the request becomes StackChange, so
                            // the next pass calls UpdateTrendInfo again through that case.
                            uploadTrendsWindow.RequestedOperation = WindowUploadTrends.RequestedOperationEnum.StackChange;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reads the calibration (current) values of the connected RTU.
        /// </summary>
        private void UpdateCalibrationValues()
        {
            // Requests every CV type from the connected RTU, passing this window for both
            // arguments.
            CurrentValueGetter.Instance.GetCurrentValues(this, this, CurrentValueGetter.CvType.AllCVs);
        }

        /// <summary>
        /// Configures the trend of the next point that has trending enabled.
        /// </summary>
        private void SaveTrendInfo()
        {
            CheckTrends();
        }

        /// <summary>
        /// Shows the window idle and asks for the command states again.
        /// </summary>
        private void EnableOperations()
        {
            statusTextBlock.Text = Solmevex_Strings.IdleText;
            operationProgress.IsIndeterminate = false;
            // Makes WPF re-check CanExecute on all commands so that controls bound to them update
            // to the new idle state.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Takes the configuration file that the finished upload brought from the RTU
        /// (PccFileSpec) into the window.
        /// </summary>
        private void OperationProgress()
        {
            LoadPccFile();
        }

        /// <summary>
        /// Used to disable trend operations when the calibration constants do not exist
        /// </summary>
        private void disableUserTrends()
        {
            // MonitorWindow is used without a null check here, so it must exist before this is
            // called, unlike in ProcessGetCVs.
            MonitorWindow.calibrationValuesExpander.IsEnabled = false;
        }

        /// <summary>
        /// Used to enable trend operations when the constants exist on the RTU
        /// </summary>
        private void enableUserTrends()
        {
            MonitorWindow.calibrationValuesExpander.IsEnabled = true;
        }

        /// <summary>
        /// Used to indicate that the current file transfer is not for cal vals
        /// </summary>
        private void disableUserCVitems()
        {
            // Marks a general file transfer: the bar starts at 0 and spins, and appComplete is
            // cleared so the next OperationComplete call does not reset the RTU.
            statusTextBlock.Text = "Transferring File...";
            operationProgress.Value = 0;
            operationProgress.IsIndeterminate = true;
            appComplete = false;
            Session.PollRetry = false;
        }
        #endregion UI Handlers
    }
}
