/*
 * Keeps the main window in step with the USB link, the connected RTU and the loaded point
 * configuration. Window_Loaded hooks the window's message loop into usbClass, whose attach and
 * remove events open or close the serial link and then refresh the status picture and text.
 * SetNewConfig makes a configuration current, builds the tab set for its stack and subscribes to
 * its changes, so later edits refresh the title and are passed on to this window's own
 * PropertyChanged listeners. The fields serialPort, Session and rtuSerialPortIsOpen are shared by
 * the connect, disconnect and indicator code, and each child window's Closing handler unticks its
 * menu item and drops the window reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Threading;
using System.ComponentModel;
using PointCommon;
using System.Windows.Interop;
using log4net;
using Medina;

namespace Solmevex
{
	/// <summary>
	/// Interaction logic for WindowMain.xaml
	/// </summary>
	public partial class WindowMain: Window, INotifyPropertyChanged
	{
        /// <summary>
        /// Builds the status text in sb and picks the status image from the connection state. Later
        /// branches overwrite both the picture and the text set earlier, and the text reaches
        /// labelConnectionState only at the end. Example: a TalnoVel RTU that is connected, open
        /// and awake, in DormantAwaitingCommissioning, shows the Uncommissioned image and
        /// "&lt;hardware&gt;, awaiting commissioning." followed by the firmware line and the
        /// current clock line.
        /// </summary>
        private void UpdateConnectionIndicators()
        {
            StringBuilder sb = new StringBuilder();

            sb.Clear();
			if (TalnoVelConnected)
			{
				// The Connected image is set first and may be replaced below by the Unknown,
				// Mismatch or Uncommissioned image.
				imageDeviceConnected.Source = new BitmapImage(new Uri("Resources/Solmevex-Connected.png", UriKind.Relative));

				sb.Append("Connected to: ");
                if (Session == null)
                {
                    imageDeviceConnected.Source = new BitmapImage(new Uri("Resources/Solmevex-Unknown.png", UriKind.Relative));
                    sb.Clear();
                    sb.Append("Unexpected error..");
                    log.Warn("Session == null.");
                }
                else
                {
                    Rtu connectedRtu = Session.ConnectedRtu;
                    if (connectedRtu == null)
                    {
                        log.Error("No rtu.");
                    }
                    else
                    {
                        // When the port is not open, or when no RTU is found, the text stays
                        // "Connected to: " with no device name and the Connected image remains.
                        if (rtuSerialPortIsOpen)
                        {
                            // A connected device that is not a TalnoVelRtu is reported as a
                            // mismatch, and no firmware or clock is shown.
                            if (!(Session.ConnectedRtu is TalnoVelRtu))
                            {
                                imageDeviceConnected.Source = new BitmapImage(new Uri("Resources/Solmevex-Mismatch.png", UriKind.Relative));
                                sb.Clear();
                                sb.Append("This is a point. Reset the point.");
                                log.Warn("RTU is not a talnovel.");
                            }
                            else
                            {
                                TalnoVelRtu rtu = Session.ConnectedRtu as TalnoVelRtu;
                                string firmwareVersionString = connectedRtu.FirmwareVersionString;
                                string hardwareString = connectedRtu.ConfigInfo.HardwareTypeAsString;
                                sb.Clear();
                                sb.Append(hardwareString);
                                // While the RTU is asleep the state switch is skipped, and because
                                // of the test further down, no clock line is added either.
                                if (RtuAsleep)
                                {
                                    sb.Append(", connected, but it is sleeping..." + Environment.NewLine + firmwareVersionString);
                                }
                                else
                                {
                                    // Only DormantAwaitingCommissioning changes the image;
                                    // AfterFirmwareUpgrade and every other state keep the
                                    // Connected picture and differ only in text.
                                    switch (rtu.OperationalState)
                                    {
                                        case Medina.OperationalState.AfterFirmwareUpgrade:
                                            sb.Append(", connected, but not yet commissioned." + Environment.NewLine + firmwareVersionString);
                                            break;
                                        case Medina.OperationalState.DormantAwaitingCommissioning:
                                            imageDeviceConnected.Source = new BitmapImage(new Uri("Resources/Solmevex-Uncommissioned.png", UriKind.Relative));
                                            sb.Append(", awaiting commissioning." + Environment.NewLine + firmwareVersionString);
                                            break;
                                        default:
                                            sb.Append(", connected and commissioned as a " + hardwareString + Environment.NewLine + firmwareVersionString);
                                            break;
                                    }
                                }
                                if (!RtuAsleep)
                                {
                                    if (Solmevex.Properties.Settings.Default.UseLocalTimeInUi)
                                    {
                                        // ToLocalTime treats a DateTime of unspecified kind as
                                        // UTC, so LastRtuTime is taken to be UTC in both branches.
                                        sb.Append("\nSolmevex time is currently " + LastRtuTime.ToLocalTime() + " (local time)");
                                    }
                                    else
                                    {
                                        sb.Append("\nSolmevex time is currently " + LastRtuTime + " (UTC time)");
                                    }
                                }
                            }
                        }
                    }
                }
			}
			else
			{
				imageDeviceConnected.Source = new BitmapImage(new Uri("Resources/Solmevex-Disconnected.png", UriKind.Relative));

				sb.Clear();
				sb.Append("Not connected");
				// The connect button text and the progress bar are set only in the disconnected
				// branch, where they show whether a delayed close is still running.
				if (delayedClosing)
				{
					connectButtonText.Text = "Closing...";
					delayedCloser.IsIndeterminate = true;
				}
				else
				{
					connectButtonText.Text = "";
					delayedCloser.IsIndeterminate = false;
				}
			}

			labelConnectionState.Text = sb.ToString();
		}

        /// <summary>
        /// Added as a hook in Window_Loaded. Every window message is handed to usbClass so it can
        /// pick out device-change notices. The method returns zero and leaves handled false, so WPF
        /// still processes each message as usual.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
			usbClass.ProcessWindowsMessage(msg, wParam, lParam);

			return IntPtr.Zero;
        }

        /// <summary>
        /// The Dirty flag is read before any other work and written back near the end. Whatever the
        /// steps in between do to it, the configuration keeps the flag it came in with, and
        /// UpdateTitle runs after the restore so the asterisk matches that flag.
        /// </summary>
        public void SetNewConfig(PointConfiguration pc)
        {
			PointConfig = pc;
			bool oldDirty = PointConfig.Dirty;
			// From here on, each property change on pc goes through
			// pointConfig_PointConfigChanged, which updates the title.
			pc.PropertyChanged += new PropertyChangedEventHandler(pointConfig_PointConfigChanged);
            // Records the configuration's colour in the settings. A configuration of none of these
            // three types leaves the previous setting as it was.
            if (PointConfig is PointConfigurationOrange)
            {
                Solmevex.Properties.Settings.Default.ColourToConfigure = "Orange";
            }
            else if (PointConfig is PointConfigurationBlue)
            {
                Solmevex.Properties.Settings.Default.ColourToConfigure = "Blue";
            }
            else  if (PointConfig is PointConfigurationGreen)
            {
                Solmevex.Properties.Settings.Default.ColourToConfigure = "Green";
            }
            PointConfig.SetConfiguredFlagAndRenameSerialPoints();

			DataTemplate oldTemplate = tabControlTop.ContentTemplate;

			// Each handled stack records its name in the settings, puts a new tab set control into
			// tabControlTop and binds it to PointConfig. ProfibusEnabled and any other stack leave
			// both the tab content and StackToConfigure as they were.
			switch (PointConfig.Stack)
			{
				case StackType.Dnp3Enabled:
					Solmevex.Properties.Settings.Default.StackToConfigure = "DNP3";
					TabSetDnp3 dnp3_control = new TabSetDnp3();
					tabControlTop.Content = dnp3_control;
					SetControlBindings(dnp3_control);
					break;

				case StackType.ProfibusEnabled:
					break;

				case StackType.WitsEnabled:
					Solmevex.Properties.Settings.Default.StackToConfigure = "WITS";
					TabSetWits wits_control = new TabSetWits();
					tabControlTop.Content = wits_control;
					SetControlBindings(wits_control);
					break;

				case StackType.StandaloneData:
					Solmevex.Properties.Settings.Default.StackToConfigure = "Standalone";
					TabSetStandalone standalone_control = new TabSetStandalone();
					tabControlTop.Content = standalone_control;
					SetControlBindings(standalone_control);
					break;

				case StackType.MedinaEnabled:
					Solmevex.Properties.Settings.Default.StackToConfigure = "Medina";
					TabSetMedina medina_control = new TabSetMedina();
					tabControlTop.Content = medina_control;
					SetControlBindings(medina_control);
					break;

				case StackType.FileTransferEnabled:
					Solmevex.Properties.Settings.Default.StackToConfigure = "FTP";
					TabSetFtp ftp_control = new TabSetFtp();
					tabControlTop.Content = ftp_control;
					SetControlBindings(ftp_control);
					break;

				default:
					break;
			}

			// While the battery window is open, the calculations for the old configuration are
			// released and replaced by ones for the new configuration. Resetting DataContext makes
			// the window's bindings read the new collection.
			if (batteryLifeWindow != null)
			{
				foreach (BatteryCalculation oldCalc in batteryLifeWindow.calcs)
				{
					oldCalc.Release();
				}
				ObservableCollection<BatteryCalculation> calcs = new ObservableCollection<BatteryCalculation>(BatteryCalculation.Calculate(PointConfig));
				batteryLifeWindow.calcs = calcs;
				batteryLifeWindow.DataContext = calcs;
			}

			CheckForPemFile();
			UpdateConnectionIndicators();
			PointConfig.Dirty = oldDirty;
			UpdateTitle();
		}

		/// <summary>
		/// Every tab set type goes through the same steps: the configuration is set as its property
		/// and DataContext, the pin-use combo is fed the allocated channels, the labels and pin
		/// table are refreshed, and the items of the inner TabControl named tabControlIos are
		/// refreshed. The Medina branch does not call RefreshCollectionView. A control of any other
		/// type is left unbound.
		/// </summary>
		private void SetControlBindings(UserControl control)
		{
			if (control is TabSetDnp3)
			{
				(control as TabSetDnp3).PointConfig = PointConfig;
				(control as TabSetDnp3).DataContext = PointConfig;
				TabSetDnp3 tsd = control as TabSetDnp3;
                // FindName looks the tab control up by the name given in the tab set's XAML, so
                // that element must be named tabControlIos.
                TabControl tcd = (control as TabSetDnp3).FindName("tabControlIos") as TabControl;
                tsd.comboBoxPinUses.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
                tsd.UpdateAvailableLabels();
                tsd.UpdatePinUsesTable();
                tsd.RefreshCollectionView();
                tcd.Items.Refresh();
            }

			if (control is TabSetWits)
			{
				(control as TabSetWits).PointConfig = PointConfig;
				(control as TabSetWits).DataContext = PointConfig;
				TabSetWits tsw = control as TabSetWits;
                TabControl tcw = (control as TabSetWits).FindName("tabControlIos") as TabControl;
                tsw.comboBoxPinUses.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
                tsw.UpdateAvailableLabels();
                tsw.UpdatePinUsesTable();
                tsw.RefreshCollectionView();
                tcw.Items.Refresh();
            }

			if (control is TabSetMedina)
			{
				(control as TabSetMedina).PointConfig = PointConfig;
				(control as TabSetMedina).DataContext = PointConfig;
				TabSetMedina tsm = control as TabSetMedina;
                TabControl tcm = (control as TabSetMedina).FindName("tabControlIos") as TabControl;
                tsm.comboBoxPinUses.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
                tsm.UpdateAvailableLabels();
                tsm.UpdatePinUsesTable();
                tcm.Items.Refresh();
            }

			if (control is TabSetFtp)
			{
				(control as TabSetFtp).PointConfig = PointConfig;
				(control as TabSetFtp).DataContext = PointConfig;
				TabSetFtp tsf = control as TabSetFtp;
                TabControl tcf = (control as TabSetFtp).FindName("tabControlIos") as TabControl;
                tsf.comboBoxPinUses.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
                tsf.UpdateAvailableLabels();
                tsf.UpdatePinUsesTable();
                tsf.RefreshCollectionView();
                tcf.Items.Refresh();
            }

			if (control is TabSetStandalone)
			{
				(control as TabSetStandalone).PointConfig = PointConfig;
				(control as TabSetStandalone).DataContext = PointConfig;
				TabSetStandalone tss = control as TabSetStandalone;
                TabControl tcss = (control as TabSetStandalone).FindName("tabControlIos") as TabControl;
                tss.comboBoxPinUses.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
                tss.UpdateAvailableLabels();
                tss.UpdatePinUsesTable();
                tss.RefreshCollectionView();
                tcss.Items.Refresh();
            }
		}

		/// <summary>
		/// Runs for every property change on the current configuration. It refreshes the title, so
		/// the dirty asterisk follows edits, and re-raises the same event arguments from this
		/// window.
		/// </summary>
		private void pointConfig_PointConfigChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateTitle();
			NotifyPropertyChanged(e);
		}

        /// <summary>
        /// Forwards the event arguments unchanged, so listeners on the window see the
        /// configuration's property names. The null check keeps the call from throwing when no one
        /// has subscribed.
        /// </summary>
        protected void NotifyPropertyChanged(PropertyChangedEventArgs e)	// NotifyPropertyChanged
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

		/// <summary>
		/// The asterisk and the file name are worked out on the calling thread, and the title is
		/// then set through BeginInvoke on the window's dispatcher, so the method may be called
		/// from the thread raising a change. Example: with Dirty true and a file spec ending in
		/// site.pcc, the title becomes " Medina - Point Configuration Application (site.pcc)* ".
		/// </summary>
		public void UpdateTitle()
		{
			// If change notifications are delivered to multiple windows, there could be issues with another window setting this property.
			// There is no way to undo the Title change and we don't care who actually provided the changed text.
			// So this method should be safe under all conditons.
			string asterisk = "";
			if (PointConfig.Dirty)
			{
				asterisk = "*";
			}
			string filename = System.IO.Path.GetFileName(PointConfigFileSpec);
			this.Dispatcher.BeginInvoke(new System.Action(() =>
			{
				this.Title = " Medina - Point Configuration Application (" + filename + ")" + asterisk + " ";
				this.AllowDrop = true;
			}));
		}

		/// <summary>
		/// Does nothing when serialPort is null. When a port object exists, the port is closed if
		/// it is still open, and the session is dropped whether or not the port was open.
		/// </summary>
		private void CloseUsbConnection()
		{
			if (serialPort != null)
			{
				if (serialPort.IsConnectionOpen())
				{
					serialPort.CloseConnection();
					serialPort = null;
                    log.Info("USB port closed.");
				}
				{
					// Close Medina session regardless, in case persisted session state was left hanging about.

					if (Session != null)
					{
						if (Session.OperationInProgress == true)
						{
							log.Warn("session.OperationInProgress is true. Session will be closed anyway.");
						}
						if (Session.IsConnected == true)
						{
							log.Warn("session.IsConnected is still true! Will attempt to close session..");
						}
						// The handler is removed before the reference is cleared, so the old
						// session can no longer call session_OperationCompleted on this window.
						Session.OperationCompleted -= session_OperationCompleted; // Unsubscribe the event handler.
						Session = null;
						log.Debug("Session closed.");
					}
				}
				// Clearing these fields lets UpdateConnectionIndicators and a later auto connect
				// see a closed link.
				rtuSerialPortIsOpen = false;
				serialPort = null;
			}
		}

        /// <summary>
        /// The window handle only exists once the window is loaded. The hook is added before
        /// RegisterForDeviceChange so that device notices reach usbClass through WndProc.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //  USB port setup.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(new HwndSourceHook(WndProc));

            usbClass = new USBClassLibrary.USBClass();
			usbClass.USBDeviceAttached += new USBClassLibrary.USBClass.USBDeviceEventHandler(USBPort_USBDeviceAttached);
			usbClass.USBDeviceRemoved += new USBClassLibrary.USBClass.USBDeviceEventHandler(USBPort_USBDeviceRemoved);

            bool success = usbClass.RegisterForDeviceChange(true, source.Handle);

			// When no point is attached at startup, any monitor window is closed, the indicators
			// show the current state and any leftover link is closed.
			if (usbClass.PointConnected == false)
			{
				if (MonitorWindow != null)
				{
					MonitorWindow.Close();
					MonitorWindow = null;
				}
				UpdateConnectionIndicators();
				CloseUsbConnection();
			}
            log.Info("Setup for device detection succeeded:" + usbClass.PointConnected.ToString());

            this.DataContext = PointConfig;

            //  Licensing.
            if (Solmevex.Properties.Settings.Default.LicenseKey.Length > 10)
            {
                license.LicenseCode = Solmevex.Properties.Settings.Default.LicenseKey; // full version
            }
            // A trial license with fewer than 5 days left shows a modal warning owned by this
            // window, unless the user has ticked the option to stop seeing it.
            if (license.Status == LogicNP.CryptoLicensing.LicenseStatus.Trial)
            {
                if (license.RemainingUsageDays < 5)
                {
                    if (!Solmevex.Properties.Settings.Default.DoNotShowLicenseWarning)
                    {
                        WindowLicenseExpiring wle = new WindowLicenseExpiring(license);
                        wle.ShowInTaskbar = false;
                        wle.Owner = this;
                        var result = wle.ShowDialog();
                    }
                }
            }
        }

		/// <summary>
		/// Runs once the window's handle is created and before it is first shown, so the saved
		/// placement is applied before the first paint.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// Restore the window position from the last time it was closed.
			WindowPlacement.SetPlacement(this, Solmevex.Properties.Settings.Default.MainWindowPlacement);
		}

        /// <summary>
        /// Unticks both the menu item and the toolbar button, and clears the reference so it no
        /// longer points at a closed window.
        /// </summary>
        private void monitorWindow_Closing(object sender, CancelEventArgs e)
        {
            menuItemTDataMonitor.IsChecked = false;
			buttonDataMonitor.IsChecked = false;
			MonitorWindow = null;
        }

        /// <summary>
        /// Unticks the menu item and clears the window reference once the calibration window
        /// closes.
        /// </summary>
        private void submersionCalibrationWindow_Closing(object sender, CancelEventArgs e)
        {
            menuItemSubmersionCalibration.IsChecked = false;
            SubmersionCalibrationWindow = null;
        }
        
        /// <summary>
        /// Unticks both the menu item and the toolbar button for the SMS monitor and clears the
        /// reference.
        /// </summary>
        private void callProgressWindow_Closing(object sender, CancelEventArgs e)
        {
            menuItemSmsMonitor.IsChecked = false;
			buttonSmsMonitor.IsChecked = false;
			CallProgressWindow = null;
		}

		/// <summary>
		/// Unticks the trends menu item and clears the reference to the upload window.
		/// </summary>
		private void uploadTrendsWindow_Closing(object sender, CancelEventArgs e)
		{
			menuItemMedinaUploadTrends.IsChecked = false;
			uploadTrendsWindow = null;
		}

		/// <summary>
		/// Unticks the summary menu item and clears the reference to the summary window.
		/// </summary>
		private void pointsListSummaryWindow_Closing(object sender, CancelEventArgs e)
		{
			menuItemMedinaPortsSummary.IsChecked = false;
			pointsListSummaryWindow = null;
		}

		private void batteryLifeWindow_Closing(object sender, CancelEventArgs e)
        {
            // The shared calculations are released and cleared before the window reference is
            // dropped.
            foreach (BatteryCalculation calc in batteryLifeWindow.calcs)
            {
                calc.Release();
            }
            batteryLifeWindow.calcs.Clear();
            menuItemBatteryCalculator.IsChecked = false;
			buttonBatteryLife.IsChecked = false;
			batteryLifeWindow = null;
        }

        /// <summary>
        /// The placement is saved before the close decision, so it is stored even when the close is
        /// cancelled. If ConfigWasSaved returns false the close is cancelled; the USB link is
        /// closed only when the window really closes.
        /// </summary>
        private void windowMain_Closing(object sender, CancelEventArgs e)
        {
            // Save window position
            Solmevex.Properties.Settings.Default.MainWindowPlacement = WindowPlacement.GetPlacement(this);
            Solmevex.Properties.Settings.Default.Save();

            menuItemTDataMonitor.IsChecked = false;
            MonitorWindow = null;

			if (ConfigWasSaved())
			{
				CloseUsbConnection();
			}
			else
			{
				e.Cancel = true;
			}
        }

        /// <summary>
        /// Closes the link to the RTU and shows the window disconnected.
        /// </summary>
        private void DisconnectRtu()
        {
            CloseUsbConnection();
            UpdateConnectionIndicators();
        }

        /// <summary>
        /// Hands the PCC file uploaded last to the open child windows. The monitor's setter needs
        /// its Loaded handler to have run first, so the monitor takes the file when it loads.
        /// </summary>
        private void UpdateChildWindows()
        {
            if (MonitorWindow != null)
            {
                // The lambda reads PccFileSpec when Loaded fires, not when the handler is added,
                // and takes the window from the sender.
                MonitorWindow.Loaded += (s, a) => ((WindowMonitor)s).UploadedPccFileSpec = PccFileSpec;
            }
            if (uploadTrendsWindow != null)
            {
                // The trends window gets the file spec right away, with no wait for Loaded.
                uploadTrendsWindow.UploadedPccFileSpec = PccFileSpec;
            }
        }

        private void HideConnectMenu()
        {
            // Collapsed takes the menu out of the layout entirely, unlike Hidden, which would keep
            // its space.
            menuConnect.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// With auto connect ticked, an attached point is connected through the serial port that
        /// appeared last.
        /// </summary>
        private void USBPort_USBDeviceAttached(object sender, EventArgs e)
        {
            log.Info("USB device attached.");
            // Acts only when auto connect is ticked and usbClass reports a point. Example: with
            // COM1 and COM4 returned in that order, COM4 is opened.
            if (menuItemAutoConnect.IsChecked && usbClass.PointConnected)
            {
                OpenConnection(System.IO.Ports.SerialPort.GetPortNames().LastOrDefault());
                // The flag is worked out from the port itself, so a failed open leaves it false
                // and the indicator shows no device details.
                rtuSerialPortIsOpen = serialPort != null && serialPort.IsConnectionOpen();
            }
            UpdateConnectionIndicators();
        }

        private void USBPort_USBDeviceRemoved(object sender, EventArgs e)
        {
            log.Info("USB device removed.");
            // A removed device always tears down the port and the session before the indicator
            // shows the disconnected state.
            CloseUsbConnection();
            UpdateConnectionIndicators();
        }

        /// <summary>
        /// Shows the RTU state after a state change was asked for.
        /// </summary>
        private void SetRtuState()
        {
            UpdateConnectionIndicators();
            // Makes WPF re-run CanExecute on its commands, so buttons and menu items enable or
            // disable for the new RTU state.
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Closes the monitor window, whose values are no longer valid; its Closing handler clears
        /// the menu and the reference.
        /// </summary>
        private void MonitorInvalidClearedFromHomeWindow()
        {
            if (MonitorWindow != null)
            {
                MonitorWindow.Close();
            }
        }
    }
}
