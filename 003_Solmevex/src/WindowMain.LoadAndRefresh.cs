/*
 * Loads point configuration (.pcc) files into the main window, including files dragged onto it,
 * and refreshes the display from the connected RTU. LoadPccFile reads the file at PccFileSpec
 * through PointConfigurationSerializer and installs the result with SetNewConfig. If the file is
 * not authorized, it is used only after the user confirms, and it may then be copied elsewhere.
 * Drag-over refuses a drop that holds any non-.pcc name. A drop opens the first existing file once
 * ConfigWasSaved allows it. RefreshFromConnectedRtu records the RTU's last known time before
 * requesting auto-read current values.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using log4net;

using Microsoft.Win32;


using Medina;
using PointCommon;

using Solmevex.Properties;
using USBClassLibrary;

using System.Windows.Markup;
using System.ComponentModel;
using System.Resources;


namespace Solmevex
{
	/// <summary>
	/// Interaction logic for WindowMain
	/// </summary>
	public partial class WindowMain : Window, INotifyPropertyChanged
	{
		private void LoadPccFile() {
			bool isRemoteConfigIdEnabled = false;
			PointConfiguration config = null;
			var modbusMapEnable = false;
			try {
				// ReadPccFile fills config and both flags through ref. When it returns false,
				// nothing is applied and no message is shown. Exceptions thrown while reading or
				// applying reach the final catch, which only shows the error text.
				if (PointConfigurationSerializer.ReadPccFile(ref config, this.PccFileSpec, ref isRemoteConfigIdEnabled,
					ref modbusMapEnable))
				{

					// Modbus settings are checked before the authorization question, so they take
					// effect even if the user then cancels.
					CheckModbusSettings(modbusMapEnable);
					if (!isRemoteConfigIdEnabled) {
						// Choosing Cancel here leaves the current configuration in place and
						// offers no copy.
						if (System.Windows.MessageBoxResult.OK ==
							MessageBox.Show($"The {AppHelper.GetAppHelper().Product} file{Environment.NewLine}{Environment.NewLine}has not been authorized to be read. Please contact{Environment.NewLine}{AppHelper.GetAppHelper().Product}{Environment.NewLine}{Environment.NewLine}to activate this feature in {AppHelper.GetAppHelper().Product}.",
								AppHelper.GetAppHelper().Product + " Error", MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.OK)) {
							this._IsSettingChange = true;

							// Both branches set _IsSettingChange and config.Dirty before calling
							// SetNewConfig, then log the file in use.
							config.Dirty = true;
							this.SetNewConfig(config);

							log.Info("Using pcc file " + PccFileSpec + ".");
							log.Warn("The pcc file " + PccFileSpec + " has not been authorized to be read.");

							if (System.Windows.MessageBoxResult.OK == MessageBox.Show("Would you like to save a copy of the current file?\r\ni.e. This will add encyrption portions to the current file.",
								AppHelper.GetAppHelper().Product + " Error", MessageBoxButton.OKCancel, MessageBoxImage.Warning)) {
								var fd = new SaveFileDialog();
								fd.Filter = "PointConfigFile|*.pcc";
								fd.Title = "Save File Dialog";
								fd.FileName = "<enter new configuration file name>";
								fd.FilterIndex = 1;
								fd.RestoreDirectory = true;
								fd.OverwritePrompt = true;
								if (true == fd.ShowDialog()) {
									try {
										// The overwrite argument is true because the dialog's
										// OverwritePrompt has already asked the user. Only
										// IOException is caught here, so any other failure goes to
										// the outer catch.
										File.Copy(this.PccFileSpec, fd.FileName, true);
										log.Info("Saved a copy of the unencrypted file as " + fd.FileName + ".");
									}
									catch (IOException fe) {
										log.Error("Unable to save a copy of the unencrypted file " + PccFileSpec + " to " + fd.FileName + ".");
										log.Error(fe.ToString());
										var res4 = System.Windows.MessageBox.Show("Unable to save a copy of the file due to the following error:\r\n" + fe.Message,
											AppHelper.GetAppHelper().Product + " Error", MessageBoxButton.OK, MessageBoxImage.Error);
									}
								}
							}
						}
					}
					else {
						this._IsSettingChange = true;

						config.Dirty = true;
						this.SetNewConfig(config);

						log.Info("Using pcc file " + PccFileSpec + ".");
					}
				}
			}
			catch (Exception e) {
				var res3 = MessageBox.Show("Encountered an exception while loading the file:" + Environment.NewLine + e.Message + @".
		Return to a default configuration.", AppHelper.GetAppHelper().Product + @" Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
        /// <summary>
        /// Settings.Default.UseLocalTimeInUi chooses between local time and UTC. The result is
        /// always 15 characters: year, month, day, an underscore, then 24-hour hours, minutes and
        /// seconds.
        /// </summary>
        public string GetTimeNow()
        {
            DateTime d;
            d = new DateTime();
            if (Settings.Default.UseLocalTimeInUi)
            {
                d = DateTime.Now;
            }
            else
            {
                d = DateTime.UtcNow;
            }
            return d.ToString("yyyyMMdd_HHmmss");
        }
        /// <summary>
        /// Within this code, this is assigned only by RefreshFromConnectedRtu.
        /// </summary>
        private DateTime LastRtuTime;
        private void WindowMainDrop(object sender, DragEventArgs e)
        {
            // If the data object in args is a single file...
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Get a string array of file names
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                for (int i = 0; i < fileNames.Length; ++i)
                {
                    string fullFileSpec = fileNames[i];
                    // Only the first existing file for which ConfigWasSaved returns true is
                    // loaded. If ConfigWasSaved returns false, the next file is tried and asked
                    // about again.
                    if (File.Exists(fullFileSpec) && ConfigWasSaved())
                    {
                        OpenPointConfigFile(fullFileSpec);
                        var isActive = this.Activate();
                        break;
                    }
                }
            }
        }

        
        
        /// <summary>
        /// A single name without a .pcc extension disables the whole drop. Comparing the upper-case
        /// extension also lets ".Pcc" through. When the drop is allowed, e.Effects is left
        /// unchanged.
        /// </summary>
        private void WindowMainDragOver(object sender, DragEventArgs e)
        {
            bool dropEnabled = true;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] filenames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                for (int i = 0; i < filenames.Length; ++i)
                {
                    if (Path.GetExtension(filenames[i]).ToUpperInvariant() != ".PCC")
                    {
                        dropEnabled = false;
                        break;
                    }
                }
            }
            else
            {
                dropEnabled = false;
            }
            if (!dropEnabled)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Session.ConnectedRtu is used without a null check, so an RTU must already be connected.
        /// </summary>
        private void RefreshFromConnectedRtu()
        { 
            LastRtuTime = Session.ConnectedRtu.LastKnownTime.AsDateTime;            
            UpdateRtuExceptionsDisplay(); 
            // The window is passed twice, and the request is tagged as AutoRead.
            CurrentValueGetter.Instance.GetCurrentValues(this, this, CurrentValueGetter.CvType.AutoRead);    
        }

        /// <summary>
        /// Shows the state of the connected RTU.
        /// </summary>
        private void UpdateRtuExceptionsDisplay()
        {
            // The exception display is refreshed only through the connection indicators.
            UpdateConnectionIndicators();
        }

        private void ReadRtuTimeLong()
        {
            // The returned success flag is stored locally and not otherwise used.
            bool result = Session.OpGetTimeLong();
        }

    }


}
