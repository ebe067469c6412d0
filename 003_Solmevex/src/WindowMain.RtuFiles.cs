/*
 * Fetches the connected RTU's PCC.TXT into a time-stamped local file, reads that file to learn the
 * RTU's stack, comms mode and sleep state, and then sets the RTU clock and creates its enabled
 * trends. UploadPccFile sets PccFileSpec, which SetConnectedRtuSecurityLevel and CheckTrends later
 * read. SetConnectedRtuSecurityLevel throws if that path is unset or the file is absent.
 * CheckTrends handles one trend point per call, chosen by _TrendPointIndex, and keeps the enabled
 * points in _Points between calls. Several steps wait on or test Session.OperationInProgress so
 * that only one session operation runs at a time.
 */
using Medina;
using Microsoft.Win32;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using log4net;
using PointCommon;
using Solmevex.Properties;
using System.Windows.Media.Effects;
using Xceed.Wpf.Toolkit;
using System.ComponentModel;
using MessageBox = System.Windows.MessageBox;
using Point = PointCommon.Point;

namespace Solmevex
{
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        /// <summary>
        ///  Uses the tempory folder and Upload operation to download a new PCC file  
        /// </summary>
        private void UploadPccFile()
        {
           // The time stamp gives each upload its own file name, and PccFileSpec points at it even
           // when the upload below never starts.
           string filename = string.Format("SolmevexPcc {0}.txt", GetTimeNow());
            PccFileSpec = App.GetUserAppDataPath() + @"\" + filename;
            if (PccFileSpec != null)
            {
                if (TalnoVelConnectedAndReady)
                {
                    if (!Session.OperationInProgress)
                    {
                        // The current level is saved so that the failure branch can put it back
                        // after the optional suppression.
                        OldLoggingLevel = GetLoggingLevel();
                        if (Settings.Default.SuppressLoggingOnFileTransfer)
                        {
                            SetLoggingLevel(SuppressedLoggingLevel, true, false);
                        }
                        // Poll retries are turned off for the transfer; only the failure branch
                        // below turns them back on, so after a successful start they stay off.
                        Session.PollRetry = false;
                        // A true result only means the transfer was started, which is why the log
                        // says "started" and not "done".
                        if (Session.OpFileUpload(PccFileSpec, "PCC.TXT", 0x7ff) == true)
                        {
                            log.Info("Upload started to file " + PccFileSpec);
                        }
                        else
                        {
                            // Starting the transfer failed, so both changes made above are undone
                            // before the user is told.
                            SetLoggingLevel(OldLoggingLevel, false, true);
                            Session.PollRetry = true;
                            log.Error("Failed to start upload Pcc");
                            MessageBoxResult result = MessageBox.Show("Cannot configure trends", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            else
            {
                log.Error("Cannot create local comms capture file at " + App.GetUserAppDataPath() + ". Check if support folder exists and is writeable");
                MessageBox.Show("Cannot create local comms capture file at " + App.GetUserAppDataPath(), AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Requires a PCC file that has already been fetched, and throws ArgumentNullException or
        /// IOException otherwise; it resets the stack to Unknown and the comms mode to empty before
        /// parsing, so a file with no matching lines leaves them that way.
        /// </summary>
        private void SetConnectedRtuSecurityLevel()
        {
            if (PccFileSpec == null)
            {
                throw new ArgumentNullException("PccFileSpec", "No PCC file has been uploaded");
            }
            if (File.Exists(this.PccFileSpec) == false)
            {
                throw new IOException("File " + PccFileSpec + " not found");
            }
            this.ConnectedRtuStack = StackType.Unknown;
            this.ConnectedRtuCommsMode = "";
            string[] lines = File.ReadAllLines(PccFileSpec);
            // Each line is matched whole, and for stack and mode a later match overrides an
            // earlier one; for example, the lines "Secure", "Modbus", "Any" give mode "Any" and
            // stack Modbus with RtuAsleep false.
            foreach (string line in lines)
            {
                // An "Asleep" line ends the scan, so later lines are ignored, but stack or mode
                // values set by earlier lines are kept.
                if (line == "Asleep")
                {
                    RtuAsleep = true;
                    break;
                }
                // Any line read before an "Asleep" line clears the flag, so RtuAsleep is true only
                // when such a line is found.
                RtuAsleep = false;
                if (line == "Secure" || line == "Identity")
                {
                    ConnectedRtuCommsMode = "Secure";
                }
                else if (line == "Any")
                {
                    ConnectedRtuCommsMode = "Any";
                }
                if (line == "DNP")
                {
                    RtuAsleep = false;
                    ConnectedRtuStack = StackType.DNP;
                    // The RtuAsleep change notification is raised only when a stack keyword is
                    // found, and not when the flag is set by "Asleep" or cleared by other lines.
                    NotifyPropertyChanged(new PropertyChangedEventArgs("RtuAsleep"));

                }
                if (line == "Modbus")
                {
                    RtuAsleep = false;
                    ConnectedRtuStack = StackType.Modbus;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("RtuAsleep"));
                }
                if (line == "Rs485")
                {
                    RtuAsleep = false;
                    ConnectedRtuStack = StackType.Serial;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("RtuAsleep"));
                }
                if (line == "Espp")
                {
                    RtuAsleep = false;
                    ConnectedRtuStack = StackType.Espp;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("RtuAsleep"));
                }
                if (line == "Ethernet/Espp")
                {
                    RtuAsleep = false;
                    ConnectedRtuStack = StackType.EsppEthernet;
                    NotifyPropertyChanged(new PropertyChangedEventArgs("RtuAsleep"));
                }
            }
            // Open monitor and trend-upload windows get the new file path, but only when their
            // menu item is checked and the window object exists.
            if (menuItemTDataMonitor.IsChecked && this.MonitorWindow != null)
            {
                this.MonitorWindow.UploadedPccFileSpec = this.PccFileSpec;
            }

           if (menuItemMedinaUploadTrends.IsChecked && this.uploadTrendsWindow != null)
           {
               this.uploadTrendsWindow.UploadedPccFileSpec = this.PccFileSpec;
           }
    }

        /// <summary>
        /// Works only for an awake Modbus RTU and configures one trend per call, the point at
        /// _TrendPointIndex. A call with index 0 also sets the RTU clock and rebuilds the point
        /// list. This method never advances the index; it only resets it to 0 once the last point
        /// has been reached.
        /// </summary>
        private void CheckTrends()
        {
            if (!RtuAsleep && ConnectedRtuStack == StackType.Modbus)
            {
                    log.Debug("CheckTrends is checking");
                    if (TalnoVelConnectedAndReady)
                    {
                        // Index 0 marks the first call of a pass, so the clock is set once per
                        // pass and not once per trend.
                        if (_TrendPointIndex==0)
                        {
                            // Blocks the calling thread, checking every 10 ms with no timeout,
                            // until the session is free.
                            while (Session.OperationInProgress == true)
							{
								System.Threading.Thread.Sleep(10);
							}
 
                            DateTime utc;
                            // The clock is sent as UTC taken from the local clock at this moment.
                            utc = DateTime.Now.ToUniversalTime();
 
                            bool res = this.Session.OpSetTimeLong(utc);
                            if (res == true)
                            {
                                log.Debug("OpSetTime " + utc.ToString());
                            }
                            else
                            {
                                log.Error("OpSetTime FAIL");
                                MessageBoxResult result = MessageBox.Show("Could not set Rtu time.", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else  // Medina session may not be connected if the rtu has changed (cascaded through to another location)
                    {
                        MessageBox.Show("Can not refresh time. Check Instance, Location and connection.", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        log.Error("Can not refresh time. Check Instance, Location and connection.");
                    }

                    // The point list is rebuilt only on the first call of a pass, and later calls
                    // reuse _Points. If ReadPccFile returns false, the earlier list stays in use.
                    if (_TrendPointIndex==0)
                    {
                        bool IsExpectedBinaryOutputStatusInBitmapResult=false;
                        bool IsCHN48 = false;
                        PointConfiguration pointConfigurationWithCHN48 = null;
                        if (PointConfigurationSerializer.ReadPccFile(ref pointConfigurationWithCHN48, this.PccFileSpec, ref IsExpectedBinaryOutputStatusInBitmapResult, ref IsCHN48))
                        {
                            this.CheckModbusSettings(IsCHN48);//a59 True is the exception case where CHN45 and CHN48 are addresses 2 and 3
                            this._Points = new List<Point>();
                            // Only points whose current trend is enabled are queued, so disabled
                            // points take no index.
                            foreach (Point point in pointConfigurationWithCHN48.Points) 
                            {
                            if(point.CurrentTrend.Enabled == true)
                                {
                                    this._Points.Add(point);
                                }
                            }
                        }
                    }
                    // This guard skips the work when the list was never built or the index is past
                    // its end.
                    if (this._Points != null && this._Points.Count > _TrendPointIndex)
                    {
                        Point trendSelectedPoint = this._Points[_TrendPointIndex];
                        TrendPointType trendPointType = TrendPointType.Unknown;
                        // The type stays Unknown for any point that is not analogue, binary or
                        // counter input, and it is still sent that way.
                        if (trendSelectedPoint is AnalogueInputPoint)
                        {
                            trendPointType = TrendPointType.Analogue;
                        }
                       if (trendSelectedPoint is BinaryInputPoint)
                        {
                            trendPointType = TrendPointType.BinaryInput;
                        }
                        if (trendSelectedPoint is CounterInputPoint)
                        {
                            trendPointType = TrendPointType.Counter;
                        }
                       DateTime localAlignment = trendSelectedPoint.CurrentTrend.Alignment;
                       // The period is checked through its text form, so only whole minutes parse;
                       // a 15-minute period gives "15" and passes, while 7.5 minutes gives "7.5",
                       // fails TryParse and is reported as a period that does not exist.
                       string periodInMinutesString = trendSelectedPoint.CurrentTrend.Period.TotalMinutes.ToString();
                       ushort periodInMinutes;
                       // Accepts 1 up to Medina.Constants.Min1441; zero and negative or larger
                       // values go to the error branch.
                       if (UInt16.TryParse(periodInMinutesString, out periodInMinutes) && periodInMinutes > 0 && periodInMinutes <= Medina.Constants.Min1441)
                       {
                               // Every trend is created with the statistic set to Off.
                               TrendStatisticType statistic = TrendStatisticType.Off;
                                while (Session.OperationInProgress == true)
                                    {
                                        System.Threading.Thread.Sleep(10);
                                    }
                                    // Convert.ToByte throws OverflowException for a point number
                                    // above 255.
                                    if (this.Session.OpTrendCreate(trendPointType, Convert.ToByte(trendSelectedPoint.Number), statistic, periodInMinutes, localAlignment) == true)
                                    {
                                        log.Info("Trends.Configure " + "Point " + trendSelectedPoint.Name + " " + trendSelectedPoint.CurrentTrend.Alignment + " " + trendSelectedPoint.CurrentTrend.Period + " Ok");
                                    }
                                    else
                                    {
                                        // When creation fails, the user is told only if an
                                        // operation is still in progress; otherwise the failure is
                                        // not reported.
                                        if (this.Session.OperationInProgress)
                                        {      
                                            MessageBoxResult result3 = MessageBox.Show("Trend of type " + trendPointType + " with number " + Convert.ToByte(trendSelectedPoint.Number) + " could not be configured.", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                            log.Error("Trend of type " + trendPointType + " with number " + Convert.ToByte(trendSelectedPoint.Number) + " could not be configured.");
                                        }
                                    }
 
                       }
                       else
                       {
                           MessageBoxResult result4 = MessageBox.Show("Cannot configure trend for " + trendSelectedPoint.Name + ". Period of " + periodInMinutesString + " minutes does not exist.", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                           log.Error("Cannot configure trend for " + trendSelectedPoint.Name + ". Period of " + periodInMinutesString + " minutes does not exist.");
                       }
                    }
            }
            else
            {
                log.Error("Can not refresh time. The RTU has no communication capability");
                MessageBoxResult result5 = MessageBox.Show("Can not refresh time. The RTU has no communication capability", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Ends the pass at the last point or beyond. With an empty list, Count - 1 is -1, so
            // the pass ends at once; with a null list, nothing is reset.
            if (_Points != null && _TrendPointIndex >= (_Points.Count - 1))
            {
                _TrendPointIndex = 0;
                NeedToConfigureTrends = false;
                DeleteTempFiles();
            }
            
        }


        /// <summary>
        /// Check for a PEM file and warn if not existing
        /// </summary>
        public void CheckForPemFile()
        {
           // Each check that fails returns without a message, so the warning appears only when a
           // free, connected Modbus RTU that supports hard-forced polls lacks the file.
           if (this.PointConfig.Stack == StackType.Modbus)
           {
              if (TalnoVelConnectedAndReady)
              {
 
                 if (!Session.OperationInProgress)
                 {
                    if (HelperSupportedPolls.IsPollSupported(Session.ConnectedRtu, HelperSupportedPolls.PollType.HardForced))
                    {
                       // POLL for the .pem file
                       string pemIdentifier = "RAM0/Trusted/Security1.pem";
                       // Looks for the file at this fixed path on the RTU; finding it ends the
                       // check with only a log entry.
                       if (Session.OpFileExists(pemIdentifier))
                       {
                          log.Info("Check pem OK, found " + pemIdentifier + ".pem file");
                          return;
                       }
 
                       log.Error("Cannot identify this RTU. " + pemIdentifier + ".pem file not found ");
                       MessageBox.Show("Cannot identify this RTU. " + pemIdentifier + ".pem file not found ", AppHelper.GetAppHelper().Product + ": Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                 }
              }
           }
        }
        //================================================================

        private void DeleteTempFiles()
        {
            // Only *.tmp files directly in the app-data folder are removed, so the .txt PCC file
            // stays. If a delete throws, the loop stops and the remaining files are left.
            string[] dirs = Directory.GetFiles(App.GetUserAppDataPath(), "*.tmp");
            for (int i = 0; i < dirs.Length; i++)
            {
                File.Delete(dirs[i]);
            }
        }

    }
}
