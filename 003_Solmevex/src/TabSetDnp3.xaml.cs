/*
 * Code-behind for a WPF tab that edits the DNP3 point configuration owned by the main window. It
 * adds and removes I/O and serial channels and shows how many of each channel kind are still free.
 * It also draws a pin-use table with coloured dock shapes and opens dialogs for communication and
 * serial protocol settings. Ten static routed commands are bound in the constructor to handlers in
 * this class, and all of them share one can-execute rule. The configuration and main window are
 * fetched only in the Loaded handler, so every handler relies on Loaded having run first; after
 * each I/O change the same refresh sequence runs: channel list, availability labels, pin table,
 * serial point renaming, filtered point list, dirty flag and window title.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using PointCommon;
using System.Windows.Input;
using System.Linq;

namespace Solmevex
{
	public partial class TabSetDnp3 : UserControl
	{
		/// <summary>
		/// The commands are static, so every instance of this tab shares them; each instance
		/// handles them through the bindings added in its own constructor.
		/// </summary>
		public static RoutedCommand DeleteConfiguredIoCommand = new RoutedCommand();
		public static RoutedCommand AddDigitalInputCommand = new RoutedCommand();
		public static RoutedCommand AddPassiveVoltageCommand = new RoutedCommand();
		public static RoutedCommand AddActiveLoopCommand = new RoutedCommand();
		public static RoutedCommand AddPassiveLoopCommand = new RoutedCommand();
		public static RoutedCommand AddActiveVoltageCommand = new RoutedCommand();
		public static RoutedCommand AddCounterInputCommand = new RoutedCommand();
		public static RoutedCommand AddSerialInputCommand = new RoutedCommand();
		public static RoutedCommand AdvancedCommsCommand = new RoutedCommand();
		public static RoutedCommand SerialChannelSettingsCommand = new RoutedCommand();

		/// <summary>
		/// Set from the main window in UserControl_Loaded and null before then, so none of the
		/// handlers below may run before Loaded.
		/// </summary>
		public PointConfiguration PointConfig;

		/// <summary>
		/// Owning main window, cast from Window.GetWindow on Loaded; used as the owner of every
		/// dialog and to refresh the title.
		/// </summary>
		private WindowMain _mw;

		/// <summary>
		/// One selector is reused by all add handlers; they call SelectTemplate and discard its
		/// return value.
		/// </summary>
		private ConfiguredIoTemplateSelector _templateSelector = new ConfiguredIoTemplateSelector();

		public TabSetDnp3()
		{
			// InitializeComponent must run first so the named elements and resources used by the
			// handlers exist.
			InitializeComponent();

			// bind the appropriate commands defined in each control to the main window
			CommandBinding deleteConfiguredIoCommandBinding = new CommandBinding(
				DeleteConfiguredIoCommand,
				ExecutedDeleteConfiguredIoCommand,
				CanExecuteCommand);

			CommandBinding addDigitalInputCommandBinding = new CommandBinding(
				AddDigitalInputCommand,
				ExecutedAddDigitalInputCommand,
				CanExecuteCommand);

			CommandBinding addPassiveVoltageCommandBinding = new CommandBinding(
				AddPassiveVoltageCommand,
				ExecutedAddPassiveVoltageCommand,
				CanExecuteCommand);

			CommandBinding addActiveLoopCommandBinding = new CommandBinding(
				AddActiveLoopCommand,
				ExecutedAddActiveLoopCommand,
				CanExecuteCommand);

			CommandBinding addPassiveLoopCommandBinding = new CommandBinding(
				AddPassiveLoopCommand,
				ExecutedAddPassiveLoopCommand,
				CanExecuteCommand);

			CommandBinding addActiveVoltageCommandBinding = new CommandBinding(
				AddActiveVoltageCommand,
				ExecutedAddActiveVoltageCommand,
				CanExecuteCommand);

			CommandBinding addCounterInputCommandBinding = new CommandBinding(
				AddCounterInputCommand,
				ExecutedAddCounterInputCommand,
				CanExecuteCommand);

			CommandBinding addSerialInputCommandBinding = new CommandBinding(
				AddSerialInputCommand,
				ExecutedAddSerialInputCommand,
				CanExecuteCommand);

			CommandBinding advancedSettingsCommandBinding = new CommandBinding(
				AdvancedCommsCommand,
				ExecutedAdvancedCommsCommand,
				CanExecuteCommand);

			CommandBinding serialChannelSettingsCommandBinding = new CommandBinding(
					SerialChannelSettingsCommand,
					ExecutedSerialChannelSettingsCommand,
					CanExecuteCommand);

			// The bindings go on this control's own CommandBindings, so a command raised from an
			// element inside the tab routes up to the handler here. Every binding uses
			// CanExecuteCommand.
			CommandBindings.Add(deleteConfiguredIoCommandBinding);
			CommandBindings.Add(addDigitalInputCommandBinding);
			CommandBindings.Add(addPassiveVoltageCommandBinding);
			CommandBindings.Add(addActiveLoopCommandBinding);
			CommandBindings.Add(addPassiveLoopCommandBinding);
			CommandBindings.Add(addActiveVoltageCommandBinding);
			CommandBindings.Add(addCounterInputCommandBinding);
			CommandBindings.Add(addSerialInputCommandBinding);
			CommandBindings.Add(advancedSettingsCommandBinding);
			CommandBindings.Add(serialChannelSettingsCommandBinding);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// A hosting window that is not a WindowMain makes the cast throw. If the control is in
			// no window, Window.GetWindow returns null and the dereference on the next line fails.
			_mw = (WindowMain)Window.GetWindow(this);

			// find point configuration and store in control's point config
			PointConfig = _mw.PointConfig;
			// Setting DataContext makes the XAML bindings resolve against the configuration
			// object; a later Loaded replaces it with whatever the main window holds at that time.
			DataContext = PointConfig;
		}

		#region Boiler plate code for tab button actions

		/// <summary>
		/// Removes the channel whose row button was pressed; the button's DataContext identifies
		/// the channel.
		/// </summary>
		private void ExecutedDeleteConfiguredIoCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The original source must be a Button or the cast throws. If its DataContext is not
			// an IoChannel, nothing is removed, but the full refresh below still runs and marks
			// the configuration dirty.
			Button temp = (Button)e.OriginalSource;
			if (temp.DataContext is IoChannel)
			{
				IoChannel io = (IoChannel)temp.DataContext;
				// before removing the io, retain all channel settings
				PointConfig.IoConfiguration.RetrieveChannelSpecificsOnDelete(io);
				// The order matters: channel specifics are captured while the channel is still
				// listed, the entry is removed, the allocation for its channel type is released,
				// and only then does FillInChannelSpecifics run against the shortened list.
				bool removed = PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Remove(io);
				PointConfig.IoConfiguration.RemoveIo(io.ChannelType);
				PointConfig.IoConfiguration.FillInChannelSpecifics();
			}
			// refresh dispay of allocated I/O
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			// Items.Refresh forces the list to regenerate its rows from the current collection
			// after ItemsSource is re-assigned.
			pointDataList.Items.Refresh();
			// Labels and the pin table are recomputed from the new allocation before serial points
			// are renamed and the point view is re-filtered; every add handler ends with the same
			// sequence.
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			// Dirty is set whether or not a channel was actually removed.
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Adds a digital input and takes the last entry of the channel list as the new channel.
		/// </summary>
		private void ExecutedAddDigitalInputCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.Di);
			// With 3 channels after the add, i is 3 and Channels[2] is handed to the selector. If
			// the list were empty, i - 1 would be -1 and the indexer would throw.
			int i = PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Count;
			IoChannel io = PointConfig.IoConfiguration.AllocatedIoConfig.Channels[i - 1];
			_templateSelector.SelectTemplate(io, this);
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Adds a passive voltage channel. Unlike the digital input handler, it does not take the
		/// last entry but scans from the start of the list.
		/// </summary>
		private void ExecutedAddPassiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.PassiveAi);
			// The loop passes the first PassiveAi channel in list order to the template selector
			// and stops there.
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.PassiveAi)
				{
					_templateSelector.SelectTemplate(io, this);
					break; // break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Same scan-and-stop pattern as the passive voltage handler, here for the first ActiveCi
		/// channel in list order.
		/// </summary>
		private void ExecutedAddActiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.ActiveCi);
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.ActiveCi)
				{
					_templateSelector.SelectTemplate(io, this);
					break;// break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Same pattern for PassiveCi: AddIo, then the first PassiveCi channel in list order goes
		/// to the selector, then the shared refresh.
		/// </summary>
		private void ExecutedAddPassiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.PassiveCi);
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.PassiveCi)
				{
					_templateSelector.SelectTemplate(io, this);
					break; // break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Same pattern for ActiveAi channels; only the channel type passed to AddIo and compared
		/// in the loop differs.
		/// </summary>
		private void ExecutedAddActiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.ActiveAi);
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.ActiveAi)
				{
					_templateSelector.SelectTemplate(io, this);
					break; // break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Same pattern for counter inputs, using ChannelType.Ci for both the add and the search.
		/// </summary>
		private void ExecutedAddCounterInputCommand(object sender, ExecutedRoutedEventArgs e)
		{
			PointConfig.IoConfiguration.AddIo(ChannelType.Ci);
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.Ci)
				{
					_templateSelector.SelectTemplate(io, this);
					break; // break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Asks the user for a protocol and serial standard through a modal dialog, then maps the
		/// dialog's strings to a channel type for AddIo.
		/// </summary>
		private void ExecutedAddSerialInputCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// open the new serial channel dialog
			WindowNewSerialChannel newSerialChannelDialog = new WindowNewSerialChannel(PointConfig)
			{
				ShowInTaskbar = false,
				Owner = _mw
			};
			// ShowDialog blocks until the dialog closes.
			bool? result = newSerialChannelDialog.ShowDialog();
			// This parses as result ?? (false == true), so only a true result proceeds; a null
			// result counts as false.
			if (result ?? false == true)
			{
				// Protocol and standard are compared as exact, case-sensitive strings. A
				// Dnp3Serial choice with any other standard, or any protocol name not listed here,
				// adds no channel.
				if (newSerialChannelDialog.ProtocolType == "Dnp3Serial")
				{
					switch (newSerialChannelDialog.SerialStandard)
					{
						case "RS232":
							PointConfig.IoConfiguration.AddIo(ChannelType.SerialRs232);
							break;
						case "RS485FullDuplex":
							PointConfig.IoConfiguration.AddIo(ChannelType.SerialRs485FullDuplex);
							break;
						case "RS485HalfDuplex":
							PointConfig.IoConfiguration.AddIo(ChannelType.SerialRs485HalfDuplex);
							break;
						default:
							break;
					}
				}
				else if (newSerialChannelDialog.ProtocolType == "Modbus")
				{
					// A Modbus choice always adds the ModbusRs232 channel type, regardless of the
					// serial standard chosen in the dialog.
					PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRs232);
				}
				else if (newSerialChannelDialog.ProtocolType == "SMar11")
				{
					PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12);
				}
				else if (newSerialChannelDialog.ProtocolType == "DorsaNix")
				{
					PointConfig.IoConfiguration.AddIo(ChannelType.DorsaNix);
				}
				else if (newSerialChannelDialog.ProtocolType == "Peldevex")
				{
					PointConfig.IoConfiguration.AddIo(ChannelType.Peldevex);
				}
				else if (newSerialChannelDialog.ProtocolType == "Sdi12Multidrop")
				{
					PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12Multidrop);
				}
			}

			// This scan and the refresh below run even when the dialog was cancelled. The first
			// channel of any serial type in list order goes to the template selector.
			foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
			{
				if (io.ChannelType == ChannelType.SerialRs232 || io.ChannelType == ChannelType.SerialRs485FullDuplex ||
					io.ChannelType == ChannelType.SerialRs485HalfDuplex || io.ChannelType == ChannelType.ModbusRs232 ||
					io.ChannelType == ChannelType.Sdi12 || io.ChannelType == ChannelType.DorsaNix ||
					io.ChannelType == ChannelType.Peldevex || io.ChannelType == ChannelType.Sdi12Multidrop)
				{
					_templateSelector.SelectTemplate(io, this);
					break; // break out when found the right item, so the correct template gets selected
				}
			}
			pointDataList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
			pointDataList.Items.Refresh();
			UpdateAvailableLabels();
			UpdatePinUsesTable();
			_mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
			_mw.PointConfig.SetSerialPointsToFloatingPoint(); // only needed after adding a serial channel.
			RefreshCollectionView();
			PointConfig.Dirty = true;
			_mw.UpdateTitle();
		}

		/// <summary>
		/// Opens the communications dialog that matches the selected media. The two checks are
		/// independent ifs, and Medina is matched as a substring while Green must match exactly.
		/// </summary>
		private void ExecutedAdvancedCommsCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// if Medina, open the IP routes window
			if (PointConfig.SelectedMedia.Contains("Medina"))
			{
				// open the Advanced comms settings
				WindowIpRoutes ipRoutesDialog = new WindowIpRoutes(PointConfig)
				{
					ShowInTaskbar = false,
					Owner = _mw
				};
				bool? result = ipRoutesDialog.ShowDialog();
				// The configuration is marked dirty only when the dialog returned true and reports
				// its own Dirty flag; a cancel leaves both the flag and the title untouched.
				if (result ?? false == true)
				{
					if (ipRoutesDialog.Dirty)
					{
						PointConfig.Dirty = true;
						_mw.UpdateTitle();
					}
				}
			}
			// if Green, open the dialog for GSM network settings
			if (PointConfig.SelectedMedia == "Green")
			{
				// open the Advanced comms settings
				WindowGsmRoutes gsmSettingsDialog = new WindowGsmRoutes(PointConfig)
				{
					ShowInTaskbar = false,
					Owner = _mw
				};
				// Same acceptance rule as the IP routes dialog: true result first, then the
				// dialog's Dirty flag.
				bool? result = gsmSettingsDialog.ShowDialog();
				if (result ?? false == true)
				{
					if (gsmSettingsDialog.Dirty)
					{
						PointConfig.Dirty = true;
						_mw.UpdateTitle();
					}
				}
			}
		}

		/// <summary>
		/// Acts only when the selected row of the channel list is a SerialIoChannel; for any other
		/// row, or any other protocol class, no dialog opens.
		/// </summary>
		private void ExecutedSerialChannelSettingsCommand(object sender, ExecutedRoutedEventArgs e)
		{
			if (pointDataList.SelectedItem is SerialIoChannel)
			{
				SerialIoChannel channel = pointDataList.SelectedItem as SerialIoChannel;

				if (channel.SerialProtocol is SerialProtocolModbus)
				{
					// open window to determine Modbus softway settings
					WindowModbusOptions modbusOptions = new WindowModbusOptions(channel)
					{
						ShowInTaskbar = false,
						Owner = _mw
					};
					bool? result = modbusOptions.ShowDialog();
					// On OK only the title is refreshed; unlike the add and remove handlers,
					// PointConfig.Dirty is not set here.
					if (result ?? false == true)
					{
						_mw.UpdateTitle();
					}
				}
				else if (channel.SerialProtocol is SerialProtocolSdi12)
				{
					// open window to determine Sdi12 software settings
					WindowSdi12Options sdi12Options = new WindowSdi12Options(channel)
					{
						ShowInTaskbar = false,
						Owner = _mw
					};
					bool? result = sdi12Options.ShowDialog();
					if (result ?? false == true)
					{
						_mw.UpdateTitle();
					}
				}
				else if (channel.SerialProtocol is SerialProtocolSdi12Multidrop)
				{
					// open window to determine Sdi12 multidrop software settings
					WindowSdi12MultidropOptions sdi12MultidropOptions = new WindowSdi12MultidropOptions(channel)
					{
						ShowInTaskbar = false,
						Owner = _mw
					};
					// The return value of ShowDialog is ignored and DialogResult is read
					// afterwards; after a modal window closes, both hold the same value.
					sdi12MultidropOptions.ShowDialog();
					bool? result = sdi12MultidropOptions.DialogResult;
					if (result ?? false == true)
					{
						_mw.UpdateTitle();
					}
				}
			}
		}

		/// <summary>
		/// Shared by all ten bindings: a command is enabled whenever its source is any Control,
		/// with no check of the configuration state.
		/// </summary>
		private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// Only allow command to be executed if a Control is the source
			if (e.Source is Control)
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		/// <summary>
		/// Enables or disables the pulse-schedule controls from the modem power mode string. A
		/// value other than Pulsed, Continuous or On leaves every control as it was. In Continuous
		/// mode the off-period box stays enabled while the other four are disabled.
		/// </summary>
		private void comboBoxModemPower_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (PointConfig.ModemPowerSelected == "Pulsed")
			{
				comboBoxModemPowerConnectToStartTime.IsEnabled = true;
				checkBoxModemPowerContinuousInGps.IsEnabled = true;
				dateTimePickerModemPowerFirstOnTime.IsEnabled = true;
				comboBoxModemPowerOnPeriod.IsEnabled = true;
				comboBoxModemPowerOffPeriod.IsEnabled = true;
			}
			if (PointConfig.ModemPowerSelected == "Continuous")
			{
				comboBoxModemPowerConnectToStartTime.IsEnabled = false;
				checkBoxModemPowerContinuousInGps.IsEnabled = false;
				dateTimePickerModemPowerFirstOnTime.IsEnabled = false;
				comboBoxModemPowerOnPeriod.IsEnabled = false;
				comboBoxModemPowerOffPeriod.IsEnabled = true;
			}
			if (PointConfig.ModemPowerSelected == "On")
			{
				comboBoxModemPowerConnectToStartTime.IsEnabled = false;
				checkBoxModemPowerContinuousInGps.IsEnabled = false;
				dateTimePickerModemPowerFirstOnTime.IsEnabled = false;
				comboBoxModemPowerOnPeriod.IsEnabled = false;
				comboBoxModemPowerOffPeriod.IsEnabled = false;
			}
		}

		// to ensure row is selected when pressing buttons
		private void SelectItemOnBtnClick(object sender, MouseButtonEventArgs e)
		{
			((ListBoxItem)sender).IsSelected = true;
		}

		#endregion
		
		#region Methods
				
		/// <summary>
		/// Rewrites the free-count labels and enables or disables each add button. Each label
		/// carries the fixed parenthesised suffix from its string, not a computed count.
		/// </summary>
		public void UpdateAvailableLabels()
		{
			// display def: total available (total used)
			labelAvailableIoDi.Content = "DI x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount + " (11)";
			labelAvailableIoActiveCi.Content = "Act loops x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount + " (11)";
			labelAvailableIoActiveVoltage.Content = "Act volts x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount + " (11)";
			labelAvailableIoCounterInput.Content = "Count in x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount + " (11)";
			labelAvailableIoPassiveCi.Content = "Pass loops x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount + " (11)";
			labelAvailableIoPassiveVoltage.Content = "Pass volts x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount + " (11)";
			// invalid serial configurations:
			labelAvailableChannel1.Content = "Serial invalid";
			// The serial button starts disabled. The first branch of the chain below whose free
			// count is within its limit re-enables it, and later branches are not checked once one
			// matches.
			buttonAddSerialInput.IsEnabled = false;
			labelAvailableChannel1.IsEnabled = false;
			// valid serial configurations:
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count <= 2)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount <= 2)
			{
				// Example: with FreeModbusRS232Count 3 and FreeModbusRS485FullCount 2, the first
				// test fails, this branch wins, and the label reads Serial x 2 followed by the
				// suffix.
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount <= 1)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count <= 1)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount <= 1)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount <= 1)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount <= 1)
			{
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount <= 2 && !(PointConfig is PointConfigurationGreen))
			{
				// This last branch is skipped for a PointConfigurationGreen, so such a
				// configuration can end the chain with the serial button still disabled.
				labelAvailableChannel1.Content = "Serial x " + PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount + " (11)";
				buttonAddSerialInput.IsEnabled = true;
				labelAvailableChannel1.IsEnabled = true;
			}
			// greying out add buttons and label text when no free spaces
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount <= 0)
			{
				// A free count of zero or less greys out both the add button and its label, and a
				// positive count enables both; each of the six channel kinds below follows this
				// rule.
				buttonAddDi.IsEnabled = false;
				labelAvailableIoDi.IsEnabled = false;
			}
			else
			{
				buttonAddDi.IsEnabled = true;
				labelAvailableIoDi.IsEnabled = true;
			}
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount <= 0)
			{
				buttonAddActiveCi.IsEnabled = false;
				labelAvailableIoActiveCi.IsEnabled = false;
			}
			else
			{
				buttonAddActiveCi.IsEnabled = true;
				labelAvailableIoActiveCi.IsEnabled = true;
			}
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount <= 0)
			{
				buttonAddActiveVoltage.IsEnabled = false;
				labelAvailableIoActiveVoltage.IsEnabled = false;
			}
			else
			{
				buttonAddActiveVoltage.IsEnabled = true;
				labelAvailableIoActiveVoltage.IsEnabled = true;
			}
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount <= 0)
			{
				buttonAddCounterInput.IsEnabled = false;
				labelAvailableIoCounterInput.IsEnabled = false;
			}
			else
			{
				buttonAddCounterInput.IsEnabled = true;
				labelAvailableIoCounterInput.IsEnabled = true;
			}
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount <= 0)
			{
				buttonAddPassiveCi.IsEnabled = false;
				labelAvailableIoPassiveCi.IsEnabled = false;
			}
			else
			{
				buttonAddPassiveCi.IsEnabled = true;
				labelAvailableIoPassiveCi.IsEnabled = true;
			}
			if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount <= 0)
			{
				buttonAddPassiveVoltage.IsEnabled = false;
				labelAvailableIoPassiveVoltage.IsEnabled = false;
			}
			else
			{
				buttonAddPassiveVoltage.IsEnabled = true;
				labelAvailableIoPassiveVoltage.IsEnabled = true;
			}
		}

		/// <summary>
		/// Rebuilds the pin-use table. The cells are first reset to their defaults, then each pin
		/// reported by the allocation overwrites the cell computed from its pin number.
		/// </summary>
		public void UpdatePinUsesTable()
		{
			// clear the table
			labelPinUse10.Text = "---";
			labelPinUse20.Text = "---";
			labelPinUse11.Text = "---";
			labelPinUse21.Text = "---";
			// Cell 2 keeps +5v for good, because PlacePdbNameInPinTable has no case for index 2.
			labelPinUse12.Text = "+5v";
			labelPinUse22.Text = "---";
			labelPinUse13.Text = "---";
			labelPinUse23.Text = "---";
			// fill with any; the table counts terminals from 0 (pin 11 is cell 10)
			for (int pin = 0; pin < IoConfig.TotalPins; pin++)
			{
				// The channel is looked up for every pin but only dereferenced for the pin types
				// that show a channel's PdbName.
				IoChannel io = PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(pin);
				// Example: if GetPinNumber returns 11, pinNo is 10 and the text lands in
				// labelPinUse23 with rectangleShapePin23.
				int pinNo = IoConfig.GetPinNumber(pin) - 1;
				switch (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pin))
				{
					case PinType.Digital:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.ConfiguredPowerOn:
						PlacePdbNameInPinTable(pinNo, "+Sw");
						break;
					case PinType.ConfiguredPowerOff:
						// Only for cell 0 does the text depend on whether GetPinUse reports
						// SwitchedPower for index 10000 or, failing that, for 20000. Otherwise,
						// and for any other cell, +5v is shown.
						if ((PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(10000) == PinType.SwitchedPower)
							&& (pinNo == 0))
						{
							PlacePdbNameInPinTable(pinNo, "+B(Sw)");
						}
						else if ((PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(20000) == PinType.SwitchedPower)
							&& (pinNo == 0))
						{
							PlacePdbNameInPinTable(pinNo, "+D(Sw)");
						}
						else
						{
							PlacePdbNameInPinTable(pinNo, "+5v");
						}
						break;
					case PinType.PassiveAiPower:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.ActiveAiPower:
						// Active analog power cells show the channel name and the supply together,
						// separated by a semicolon.
						PlacePdbNameInPinTable(pinNo, io.PdbName + ";+6v");
						break;
					case PinType.CounterInput:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.PowerSupplyCI:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.Condition1:
						// The sentinel -1 is no pin index. When several pins match, the last one
						// found is used.
						int ch1 = -1;
						for (int i = 0; i < IoConfig.TotalPins; i++)
						{
							if (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(i) == PinType.Condition1)
							{
								ch1 = i;
							}
						}
						if (ch1 == -1)
						{
							throw new InvalidOperationException("did not find condition pin");
						}
						PlacePdbNameInPinTable(pinNo, "CS switch" + PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(ch1).PdbName + ") ");
						break;
					case PinType.SerialData:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.PowerOn5v:
						PlacePdbNameInPinTable(pinNo, "+5v");
						break;
					case PinType.PowerOnSwitchedPower:
						PlacePdbNameInPinTable(pinNo, "+Sw");
						break;
					case PinType.Rs232Tx:
						PlacePdbNameInPinTable(pinNo, "<Tx");
						break;
					case PinType.Rs232Rx:
						PlacePdbNameInPinTable(pinNo, "=Rx");
						break;
					case PinType.Unused:
						PlacePdbNameInPinTable(pinNo, "---");
						break;
					case PinType.DigitalOutput:
						PlacePdbNameInPinTable(pinNo, io.PdbName);
						break;
					case PinType.Rs485A:
						PlacePdbNameInPinTable(pinNo, "A");
						break;
					case PinType.Rs485B:
						PlacePdbNameInPinTable(pinNo, "B");
						break;
					case PinType.Condition2:
						// Same search as the Condition1 case: the last pin reporting Condition2
						// names the channel shown, and finding none throws.
						int ch2 = -1;
						for (int i = 0; i < IoConfig.TotalPins; i++)
						{
							if (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(i) == PinType.Condition2)
							{
								ch2 = i;
							}
						}
						if (ch2 == -1)
						{
							throw new InvalidOperationException("did not find condition pin");
						}
						PlacePdbNameInPinTable(pinNo, "CS switch" + PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(ch2).PdbName + ") ");
						break;
					default:
						// Any pin type without a case here aborts the whole table update with an
						// exception, leaving cells already written in place.
						throw new InvalidOperationException("unknown pin type: " + pinNo + " on lcd table= "
							+ PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(pin));
				}
			}
		}

		/// <summary>
		/// Maps a zero-based cell index to its label and recolours the matching dock shape. Only
		/// indices 0, 1, 3, 4, 5, 6 and 10 have cells; any other index is ignored.
		/// </summary>
		private void PlacePdbNameInPinTable(int pinNo, string cellString)
		{
			if (pinNo == 0)
			{
				labelPinUse10.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 1)
			{
				labelPinUse11.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 3)
			{
				labelPinUse13.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 4)
			{
				labelPinUse20.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 5)
			{
				labelPinUse21.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 6)
			{
				labelPinUse22.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
			if (pinNo == 10)
			{
				labelPinUse23.Text = cellString;
				ChangeDockShapeColour(cellString, pinNo);
			}
		}

		/// <summary>
		/// Turns a colour name into a brush. Names outside the listed ones fall back to light grey,
		/// and a new brush is created on every call.
		/// </summary>
		private Brush ReturnColourBrush(string colourName)
		{
			Brush whichBrush = new SolidColorBrush(Colors.LightGray); 
			if (colourName == "Blue")
			{
				whichBrush = new BrushConverter().ConvertFromString("#FF0070C0") as Brush;
			}
			if (colourName == "Yellow" || colourName == "Gold")
			{
				whichBrush = new BrushConverter().ConvertFromString("#FFFFC000") as Brush;
			}
			if (colourName == "Red" || colourName == "Brown")
			{
				whichBrush = new BrushConverter().ConvertFromString("#FFC00000") as Brush;
			}
			return whichBrush;
		}

		/// <summary>
		/// Fills a cell's dock rectangle with the colour named by the ColourToConfigure setting,
		/// read on each call, when the cell holds any text other than the blank marker ---. A blank
		/// cell is filled light grey, and indices without a rectangle are ignored.
		/// </summary>
		private void ChangeDockShapeColour(string pdbName, int pinNo)
		{
			switch (pinNo)
			{
				case 0:
					if (pdbName != "---")
					{
						rectangleShapePin10.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin10.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 1:
					if (pdbName != "---")
					{
						rectangleShapePin11.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin11.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 3:
					if (pdbName != "---")
					{
						rectangleShapePin13.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin13.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 4:
					if (pdbName != "---")
					{
						rectangleShapePin20.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin20.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 5:
					if (pdbName != "---")
					{
						rectangleShapePin21.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin21.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 6:
					if (pdbName != "---")
					{
						rectangleShapePin22.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin22.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				case 10:
					if (pdbName != "---")
					{
						rectangleShapePin23.Fill = ReturnColourBrush(Properties.Settings.Default.ColourToConfigure);

					}
					else
					{
						rectangleShapePin23.Fill = System.Windows.Media.Brushes.LightGray;
					}
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Returns the enum values reordered so that the fourth comes first, followed by the first
		/// three. Example: values W, X, Y, Z give Z, W, X, Y. At least four values are needed or
		/// the indexer throws, and any beyond the fourth are dropped.
		/// </summary>
		public List<ModbusEndianType> ModbusEndianTypesAsSortedList
		{
			get
			{
				List<ModbusEndianType> l = new List<ModbusEndianType>();
				// Enum.GetValues returns the values sorted by their underlying numeric value,
				// which fixes the meaning of indices 0 to 3 used below.
				var values = Enum.GetValues(typeof(ModbusEndianType));
				foreach (ModbusEndianType endianType in values)
				{
					l.Add(endianType);
				}
				return new List<ModbusEndianType> { l[3], l[0], l[1], l[2] };
			}
		}

		/// <summary>
		/// Clears the point selection, attaches the filter to the SortedPoints view source and
		/// refreshes the list. A CollectionViewSource must exist under that resource key, or the
		/// dereference after the cast throws.
		/// </summary>
		public void RefreshCollectionView()
		{
			pointsList.SelectedIndex = -1;
			CollectionViewSource sortedPointsCollectionView = this.Resources["SortedPoints"] as CollectionViewSource;
			// Add event handler for the Filter event.
			sortedPointsCollectionView.Filter += new FilterEventHandler(SortedPointsCollectionView_Filter);
			// refresh the filtered points collection view
			pointsList.Items.Refresh();
		}

		public void SortedPointsCollectionView_Filter(object sender, FilterEventArgs e)
		{
			// Only configured points whose names do not contain UNUSED (case-sensitive) stay
			// visible. An item that is not a Point keeps whatever Accepted value it arrived with.
			PointCommon.Point p = e.Item as PointCommon.Point;
			if (p != null)
			{
				if (p.IsConfigured && !p.Name.Contains("UNUSED"))
				{
					e.Accepted = true;
				}
				else
				{
					e.Accepted = false;
				}
			}
		}

		#endregion

		/// <summary>
		/// Applies a changed default variation to points of the group named by the deselected item.
		/// This runs only when a previous selection existed, so the first fill of the combo box
		/// changes nothing.
		/// </summary>
		private void comboBoxDefaultVariation_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{

			if (e.AddedItems.Count > 0)
			{
				if (e.RemovedItems.Count > 0)
				{
					GroupAndVariation groupAndVarRemoved = e.RemovedItems[0] as GroupAndVariation;
					GroupAndVariation groupAndVarAdded = e.AddedItems[0] as GroupAndVariation;

					// With ForceGroupChanges on, every point in the group takes the new variation;
					// otherwise only points still on the old one follow. Example: changing group
					// 30 from variation 1 to 5 moves points on 1 to 5, while a point on 2 keeps 2
					// unless forcing is on.
					if (Properties.Settings.Default.ForceGroupChanges)//quick change all
					{
						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == groupAndVarRemoved.Group)
							{
								p.DefaultVariation = groupAndVarAdded.Variation;
							}
						}
					}
					else
					//look for the group and see if the variation of that group matches the index slected, if so, put it in the point variation, if not, only update points with that group selected
					{

						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == groupAndVarRemoved.Group)
							{
								if (p.DefaultVariation == groupAndVarRemoved.Variation)
								{
									p.DefaultVariation = groupAndVarAdded.Variation;
								}
							}
						}
					}

				}
			}

		}

		/// <summary>
		/// The group comes from the selected item of points_groups, not from the removed combo
		/// item. A group must therefore be selected when this selection changes, or g.Number
		/// throws.
		/// </summary>
		private void comboBoxDefaultEventVariation_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PointCommon.Group g = points_groups.SelectedItem as PointCommon.Group;
			if (e.AddedItems.Count > 0)
			{
				if (e.RemovedItems.Count > 0)
				{
					GroupAndVariation groupAndVarRemoved = e.RemovedItems[0] as GroupAndVariation;
					GroupAndVariation groupAndVarAdded = e.AddedItems[0] as GroupAndVariation;

					// Forcing overwrites the event variation of every point in the selected group;
					// otherwise only points still on the removed variation change.
					if (Properties.Settings.Default.ForceGroupChanges)//quick change all
					{
						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == g.Number)
							{
								p.DefaultEventVariation = groupAndVarAdded.Variation;
							}
						}
					}
					else
					//look for the group and see if the variation of that group matches the index slected, if so, put it in the point variation, if not, only update points with that group selected
					{

						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == g.Number)
							{
								if (p.DefaultEventVariation == groupAndVarRemoved.Variation)
								{
									p.DefaultEventVariation = groupAndVarAdded.Variation;
								}
							}
						}
					}

				}
			}
		}

		private void comboBoxDefaultEventClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PointCommon.Group g = points_groups.SelectedItem as PointCommon.Group;
			if (e.AddedItems.Count > 0)
			{
				if (e.RemovedItems.Count > 0)
				{
					// The combo items are unboxed directly as EventClassType, so an item of any
					// other type throws InvalidCastException. The same force-or-match rule as the
					// variation handlers then applies.
					EventClassType eventClassRemoved = (EventClassType)e.RemovedItems[0];
					EventClassType eventClassAdded = (EventClassType)e.AddedItems[0];

					if (Properties.Settings.Default.ForceGroupChanges)//quick change all
					{
						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == g.Number)
							{
								p.DefaultEventClass = eventClassAdded;
							}
						}
					}
					else
					//look for the group and see if the event class of that group matches the one replaced, if so, put it in the point, if not, only update points with that group selected
					{

						foreach (PointCommon.Point p in PointConfig.Points)
						{
							if (p.GroupNumber == g.Number)
							{
								if (p.DefaultEventClass == eventClassRemoved)
								{
									p.DefaultEventClass = eventClassAdded;
								}
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// Re-filters the visible points when a point is marked for use, so newly selected points
		/// appear in the filtered list.
		/// </summary>
		private void CheckBoxIsSelectedForUse_Checked(object sender, RoutedEventArgs e)
		{
			RefreshCollectionView();
		}

		// pass the mouse wheel on to the parent so the surrounding view scrolls
		private void pointsList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The event is marked handled so the list does not scroll itself, and a new MouseWheel
			// event with the same delta is raised on the parent. This requires the sender to be a
			// Control whose Parent is a UIElement.
			if (!e.Handled)
			{
				e.Handled = true;
				MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
				eventArg.RoutedEvent = MouseWheelEvent;
				eventArg.Source = sender;
				var parent = ((Control)sender).Parent as UIElement;
				parent.RaiseEvent(eventArg);
			}
		}
	}
}
