using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using PointCommon;
using System.Diagnostics;
using System.Windows.Media.Media3D;
using System.Windows.Controls.Primitives;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for TabSetMedina.xaml
    /// </summary>
    public partial class TabSetMedina : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded from the hosting window. Every handler assumes Loaded has run
        /// and that the host is a WindowMain.
        /// </summary>
        private WindowMain mainWindow;
        public PointConfiguration PointConfig;

        //This custom template selector provides a way to change the template of each item in a list switching on type
        ConfiguredIoTemplateSelector ConfiguredIoTemplateSelector = new ConfiguredIoTemplateSelector();

        /// <summary>
        /// The commands are static, but their bindings are added per instance on this control.
        /// Buttons inside it route their commands up to the handlers here, which all share one
        /// CanExecute check.
        /// </summary>
        public TabSetMedina()
        {
            InitializeComponent();

            //set up the command bindings
            CommandBinding DeleteConfiguredIoCommandBinding =
                new CommandBinding(DeleteConfiguredIoCommand, ExecutedDeleteConfiguredIoCommand, CanExecuteCommand);

            CommandBinding AddDigitalInputCommandBinding =
                new CommandBinding(AddDigitalInputCommand, ExecutedAddDigitalInputCommand, CanExecuteCommand);
            CommandBinding AddPassiveVoltageCommandBinding =
                new CommandBinding(AddPassiveVoltageCommand, ExecutedAddPassiveVoltageCommand, CanExecuteCommand);
            CommandBinding AddActiveLoopCommandBinding =
                new CommandBinding(AddActiveLoopCommand, ExecutedAddActiveLoopCommand, CanExecuteCommand);
            CommandBinding AddPassiveLoopCommandBinding =
                new CommandBinding(AddPassiveLoopCommand, ExecutedAddPassiveLoopCommand, CanExecuteCommand);
            CommandBinding AddActiveVoltageCommandBinding =
                new CommandBinding(AddActiveVoltageCommand, ExecutedAddActiveVoltageCommand, CanExecuteCommand);
            CommandBinding AddCounterInputCommandBinding =
                new CommandBinding(AddCounterInputCommand, ExecutedAddCounterInputCommand, CanExecuteCommand);
            CommandBinding AddSerialInputCommandBinding =
                new CommandBinding(AddSerialInputCommand, ExecutedAddSerialInputCommand, CanExecuteCommand);

            CommandBinding AdvancedCommsCommandBinding =
                new CommandBinding(AdvancedCommsCommand, ExecutedAdvancedCommsCommand, CanExecuteCommand);
            CommandBinding SerialChannelSettingsCommandBinding =
                new CommandBinding(SerialChannelSettingsCommand, ExecutedSerialChannelSettingsCommand, CanExecuteCommand);

            //Add the command to the UserControl
            this.CommandBindings.Add(DeleteConfiguredIoCommandBinding);
            this.CommandBindings.Add(AddDigitalInputCommandBinding);
            this.CommandBindings.Add(AddPassiveVoltageCommandBinding);
            this.CommandBindings.Add(AddActiveLoopCommandBinding);
            this.CommandBindings.Add(AddPassiveLoopCommandBinding);
            this.CommandBindings.Add(AddActiveVoltageCommandBinding);
            this.CommandBindings.Add(AddCounterInputCommandBinding);
            this.CommandBindings.Add(AddSerialInputCommandBinding);
            this.CommandBindings.Add(AdvancedCommsCommandBinding);
            this.CommandBindings.Add(SerialChannelSettingsCommandBinding);
        }


        /// <summary>
        /// The XAML refers to these through x:Static, so renaming one means changing the matching
        /// Command attribute there.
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
        /// The loaded event of this user control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //get a reference to the main window
            mainWindow = (WindowMain)Window.GetWindow(this);

            //Grab the point config reference
            PointConfig = mainWindow.PointConfig;

            //Set the data context of this window
            DataContext = PointConfig;
        }

        /// <summary>
        /// Executed for the DeleteConfiguredIoCommand.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedDeleteConfiguredIoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The command must come from a Button whose DataContext is the channel, or the cast
            // throws. A button with any other DataContext skips the removal but still runs the
            // refresh steps below.
            Button PassedButton = (Button)e.OriginalSource;

            if (PassedButton.DataContext is IoChannel)
            {
                IoChannel Io = (IoChannel)PassedButton.DataContext;

                // Called while the channel is still in Channels. RemoveIo then frees the type's
                // slot, and FillInChannelSpecifics rebuilds the specifics for the channels that
                // remain.
                PointConfig.IoConfiguration.RetrieveChannelSpecificsOnDelete(Io);

                bool removed = PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Remove(Io);
                PointConfig.IoConfiguration.RemoveIo(Io.ChannelType);
                PointConfig.IoConfiguration.FillInChannelSpecifics();
            }

            //Update the selectors content - call on them or use binding?
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            // Setting ItemsSource to the same collection instance does not regenerate the rows, so
            // Refresh is what makes the list show the removal.
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();

            //This ensures the pin use table is updated
            //need to use databinding really
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
            // Points are flagged, renamed and converted before RefreshCollectionView, because the
            // filter reads IsConfigured and Name. Refreshing first would filter on stale values.
            mainWindow.PointConfig.SetSerialPointsToFloatingPoint();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add digital input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddDigitalInputCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The add button is disabled when FreeDiCount is 0, which keeps this handler from
            // running when no digital input can be allocated.
            PointConfig.IoConfiguration.AddIo(ChannelType.DigitalInput);

            //There is no need to iterate the pointslist to find the right channel as the new DI will always be pushed to the end of the list in IOConfiguration.AddIo
            //So just grab the last item
            int listCount = PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Count;
            // This assumes AddIo appended a channel. An empty list here gives index -1, which
            // throws.
            IoChannel newIo = PointConfig.IoConfiguration.AllocatedIoConfig.Channels[listCount - 1];

            //Get the template to work on the new IO channel, and all of the rest (FillInBlanks() in AddIo() resets the templates).
            ConfiguredIoTemplateSelector.SelectTemplate(newIo, this);

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();
          
            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add passive voltage.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddPassiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo(ChannelType.InputPassiveVoltage);

            // Picks the first channel of this type in the list. When several exist, that need not
            // be the one just added.
            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                if (io.ChannelType == ChannelType.InputPassiveVoltage)
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add active loop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddActiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo(ChannelType.OutputActiveCurrentLoop);

            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                if (io.ChannelType == ChannelType.OutputActiveCurrentLoop)
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add passive loop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddPassiveLoopCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo(ChannelType.InputPassiveCurrentLoop);

            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                if (io.ChannelType == ChannelType.InputPassiveCurrentLoop)
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add active voltage.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddActiveVoltageCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo(ChannelType.OutputActiveVoltage);

            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                if (io.ChannelType == ChannelType.OutputActiveVoltage)
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add counter input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddCounterInputCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo(ChannelType.CounterInput);

            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                if (io.ChannelType == ChannelType.CounterInput)
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();

            //Instead, pass the point already configured value to a function that disables the check for configured
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Add serial input.
        /// </summary>
        /// <remarks>
        /// Add a serial IO and use the correct template type to do it, AddIo() will pick the right properties.
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAddSerialInputCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog only reports a protocol and a serial standard. The channel itself is
            // created below through AddIo.
            WindowNewSerialChannel windowNewSerialChannel = new WindowNewSerialChannel(PointConfig);

            // Setting Owner keeps the modal dialog above the main window. With ShowInTaskbar off,
            // it gets no taskbar entry of its own.
            windowNewSerialChannel.ShowInTaskbar = false;

            windowNewSerialChannel.Owner = mainWindow;

            windowNewSerialChannel.ShowDialog();

            // A cancelled dialog adds nothing, but the lookup and refresh steps after this block
            // still run.
            if (windowNewSerialChannel.DialogResult == true)
            {
                // A Modbus choice with a serial standard other than the three below adds no
                // channel.
                if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.Modbus)
                {
                    //Add a modbus IO
                    if (windowNewSerialChannel.SerialStandard == SerialStandards.RS232)
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS232);
                    else if (windowNewSerialChannel.SerialStandard == SerialStandards.RS485Half)
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Half);
                    else if (windowNewSerialChannel.SerialStandard == SerialStandards.RS485Full)
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Full);

                }
                else if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.Sdi12)
                {
                    //Add an SDI-12 IO
                    PointConfig.IoConfiguration.AddIo(ChannelType.SDI12);

                }
                else if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.Sdi12Multidrop)
                {
                    //Add an SDI-12 MD IO
                    PointConfig.IoConfiguration.AddIo(ChannelType.SDI12Multidrop);
                }
                else if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.SatLink)
                {
                    //Add a SatLink IO
                    PointConfig.IoConfiguration.AddIo(ChannelType.Peldevex);

                }
                else if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.Mainstream)
                {
                    //Add a Mainstream IO
                    PointConfig.IoConfiguration.AddIo(ChannelType.Mainstream);

                }
                else if (windowNewSerialChannel.ProtocolType == SerialProtocolNames.DorsaNix)
                {
                    //Add a DorsaNix IO
                    PointConfig.IoConfiguration.AddIo(ChannelType.DorsaNix);

                }
            }

            //Find the new io
            foreach (IoChannel io in PointConfig.IoConfiguration.AllocatedIoConfig.Channels)
            {
                // Stops at the first channel of any listed serial type, which may be an older
                // channel than the one just added.
                if ((io.ChannelType == ChannelType.SDI12) ||
                    (io.ChannelType == ChannelType.ModbusRS485Full) ||
                    (io.ChannelType == ChannelType.ModbusRS485Half) ||
                    (io.ChannelType == ChannelType.ModbusRS232) ||
                    (io.ChannelType == ChannelType.Mainstream) ||
                    (io.ChannelType == ChannelType.Peldevex) ||
                    (io.ChannelType == ChannelType.DorsaNix))
                {
                    DataTemplate template = ConfiguredIoTemplateSelector.SelectTemplate(io, this);
                    break;
                }
            }

            //This ensures the selector is updated
            pointsList.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            pointsList.Items.Refresh();

            //This ensures the selector is updated
            //need to use databinding really
            UpdateAvailableLabels();
            UpdatePinUsesTable();

            //This ensures the points are reconfigured if the IOs in use change (DI, passive volt etc)
            mainWindow.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
            // Serial points are converted after the rename and before RefreshCollectionView, so
            // the filter sees their final state.
            mainWindow.PointConfig.SetSerialPointsToFloatingPoint();

            //Pass the point already configured value to a function that disables the check for configure
            RefreshCollectionView();

            PointConfig.Dirty = true;

            mainWindow.UpdateTitle();
        }

        /// <summary>
        /// Launch IP routes popup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedAdvancedCommsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            //Launch advanced IP routes popup
            if (PointConfig.SelectedMedia.Contains("TCP"))
            {
                // Reached when SelectedMedia contains "TCP" anywhere (case-sensitive), while the
                // GSM dialog below needs an exact match. A null SelectedMedia throws before either
                // check.
                WindowIpRoutes windowIpRoutes = new WindowIpRoutes(PointConfig);

                windowIpRoutes.ShowInTaskbar = false;
                windowIpRoutes.Owner = mainWindow;
                bool? dr = windowIpRoutes.ShowDialog();

                // The configuration is marked dirty only when the dialog closes with OK and
                // reports its own Dirty flag. Cancelling leaves the title unchanged.
                if (windowIpRoutes.DialogResult == true)
                {
                    //save the data in that window
                    if (windowIpRoutes.Dirty == true)
                    {
                        PointConfig.Dirty = true;
                        mainWindow.UpdateTitle();
                    }
                }
            }

            //Launch GSM advanced comms popup
            if (PointConfig.SelectedMedia == "GSM")
            {
                WindowGsmRoutes windowG =
                    new WindowGsmRoutes(PointConfig);

                windowG.ShowInTaskbar = false;
                windowG.Owner = mainWindow;
                bool? dr = windowG.ShowDialog();

                if (windowG.DialogResult == true)
                {
                    //save the data in that window
                    if (windowG.Dirty == true)
                    {
                        PointConfig.Dirty = true;
                        mainWindow.UpdateTitle();
                    }
                }
            }
        }

        /// <summary>
        /// Launch serial channel settings popup.
        /// Check the type of the object in the listbox can then launch the right popup as each serial
        /// protocol has different parameters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedSerialChannelSettingsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Works on the selected row, not on the button that raised the command. A non-serial
            // selection, or no selection, does nothing.
            if (pointsList.SelectedItem is SerialIoChannel)
            {
                SerialIoChannel serialIoRs232 = pointsList.SelectedItem as SerialIoChannel;


                // Only Modbus, SDI-12 and SDI-12 multidrop have an options dialog. Other serial
                // protocols open nothing.
                if(serialIoRs232.SerialProtocol is SerialProtocolModbus)
                {
                    //Launch modbus options popup

                    //Pass the port number to the popup so it can be saved.
                    WindowModbusOptions windowModbusOptions = new WindowModbusOptions(serialIoRs232) { ShowInTaskbar = false, Owner = mainWindow };

                    bool? dr = windowModbusOptions.ShowDialog();

                    if (windowModbusOptions.DialogResult == true)
                    {
                        mainWindow.UpdateTitle();
                    }
                }
                else if (serialIoRs232.SerialProtocol is SerialProtocolSdi12)
                {
                    //Launch SDI popup
                    //Pass the port number to the popup so it can be saved.
                    WindowSdi12Options windowSdi12Options = new WindowSdi12Options(serialIoRs232) { ShowInTaskbar = false, Owner = mainWindow };
                    bool? dr = windowSdi12Options.ShowDialog();

                    if (windowSdi12Options.DialogResult == true)
                    {
                        mainWindow.UpdateTitle();
                    }
                }
                else if (serialIoRs232.SerialProtocol is SerialProtocolSdi12Multidrop)
                {
                    //Launch SDI multidrop popup
                    //Pass the port number to the popup so it can be saved.
                    WindowSdi12MultidropOptions windowSdi12MultidropOptions = new WindowSdi12MultidropOptions(serialIoRs232) { ShowInTaskbar = false, Owner = mainWindow };
                    bool? dr = windowSdi12MultidropOptions.ShowDialog();

                    if (windowSdi12MultidropOptions.DialogResult == true)
                    {
                        mainWindow.UpdateTitle();
                    }
                }

            }
        }

        /// <summary>
        /// Command check.  Bound to all the commands so when one is invoked it comes here.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Commands are enabled only when raised from a Control. This handler never looks at
            // free IO counts, so the add buttons are limited by their IsEnabled settings in
            // UpdateAvailableLabels instead.
            if (e.Source is Control)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Event handler for modem power changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxModemPower_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The three checks are independent. A ModemPowerSelected value other than these three
            // leaves the modem controls in whatever state they were in.
            if (PointConfig.ModemPowerSelected == ModemPowerTypes.AlwaysOn)
            {
                tb_ModemPowerUpTime.IsEnabled = false;
                cb_ModemWatchdog.IsEnabled = false;
                dtp_ModemWatchdogTime.IsEnabled = false;
                cb_ModemConnectionTransmits.IsEnabled = false;
                btn_ModemConnectionTransmitsEdit.IsEnabled = false;
            }

            if (PointConfig.ModemPowerSelected == ModemPowerTypes.Battery_1)
            {
                tb_ModemPowerUpTime.IsEnabled = true;
                cb_ModemWatchdog.IsEnabled = true;
                dtp_ModemWatchdogTime.IsEnabled = true;
                cb_ModemConnectionTransmits.IsEnabled = true;
                btn_ModemConnectionTransmitsEdit.IsEnabled = true;
            }

            if (PointConfig.ModemPowerSelected == ModemPowerTypes.Battery_2)
            {
                tb_ModemPowerUpTime.IsEnabled = true;
                cb_ModemWatchdog.IsEnabled = true;
                dtp_ModemWatchdogTime.IsEnabled = true;
                cb_ModemConnectionTransmits.IsEnabled = true;
                btn_ModemConnectionTransmitsEdit.IsEnabled = true;
            }
        }

        /// <summary>
        /// Select item when reconfigure button is clicked.  Force the calling item to be selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectItemOnBtnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ListBoxItem l = (ListBoxItem)sender;
            // Runs on the tunnelling PreviewMouseDown, before the button inside the row handles
            // the click. This makes the clicked row pointsList.SelectedItem, which
            // ExecutedSerialChannelSettingsCommand relies on. ListViewItem derives from
            // ListBoxItem, so the cast holds for this list.
            l.IsSelected = true;
        }


        /// <summary>
        /// Update the available IO label as pieces of IO are added and removed.
        /// </summary>
        public void UpdateAvailableLabels()
        {
            labelDigitalInputs.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount + " (Maximum)";
            labelActiveLoops.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount + " (Maximum)";
            labelActiveVolts.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount + " (Maximum)";
            labelCounterInputs.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount + " (Maximum)";
            labelPassiveLoops.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount + " (Maximum)";
            labelPassiveVolts.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount + " (Maximum)";

            //Buttons are always enabled, even if no IO to add
            btnSerialPlus.IsEnabled = true;
            labelRs232.IsEnabled = true;

            //We just show one label at the moment, even if multiple serial options possible
            labelRs232.Content = "Full-, half-duplex RS-485 or RS-232";

            //Grab the the number of serial IOs possible with the available pins

            //Rs232 has the highest priority as it cannot share IOs, any shouldn't flip the use boolean
            //So Peldevex and DorsaNix cannot be selected if Rs232 are.
            //It has some IO input pin but it can only do done from the terminal block at the side of the modem.

            //Look at free Rs232 first
            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count > 0)
            {
                // Only the first serial type with free capacity is counted, in this order: RS-232,
                // RS-485 full, RS-485 half, SDI-12, Argent, SatLink, Mainstream, then SDI-12
                // multidrop. With 0 free RS-232 and 2 free RS-485 full, the label reads "2
                // (Maximum)". When all are 0, the generic text set above stays.
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS232Count + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
                
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount > 0)
            {
                //Then the free RS485 Full
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485FullCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount > 0)
            {
                //Then the free RS485 Half
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeModbusRS485HalfCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count > 0)
            {
                //Then the free SDI 12 
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12Count + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount > 0)
            {
                //Then the free DorsaNix
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeDorsaNixCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount > 0)
            {
                //Then the free SatLink
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreePeldevexCTCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount > 0)
            {
                //Then the free Mainstream
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeMainstreamCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }
            else if ((PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount > 0) && !(PointConfig is PointConfigurationGreen))
            {
                //Then the free SDI-12 Multidrops
                //Green interface does not support SDI-12-MD so it is never offered there
                labelRs232.Content = PointConfig.IoConfiguration.AllocatedIoConfig.FreeSdi12MultidropCount + " (Maximum)";
                btnSerialPlus.IsEnabled = true;
                labelRs232.IsEnabled = true;
            }

            //Enable or disable the buttons depending on the free IO of the right type left.
            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeDiCount == 0)
            {
                // A count of 0 disables both the add button and its label, and any other count
                // enables them again. This keeps the controls correct after deletes as well as
                // adds.
                btnDigitalInputsPlus.IsEnabled = false;
                labelDigitalInputs.IsEnabled = false;
            }
            else
            {
                btnDigitalInputsPlus.IsEnabled = true;
                labelDigitalInputs.IsEnabled = true;
            }

            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveLoopCount == 0)
            {
                btnActiveLoops.IsEnabled = false;
                labelActiveLoops.IsEnabled = false;
            }
            else
            {
                btnActiveLoops.IsEnabled = true;
                labelActiveLoops.IsEnabled = true;
            }

            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeActiveVoltageCount == 0)
            {
                btnActiveVolts.IsEnabled = false;
                labelActiveVolts.IsEnabled = false;
            }
            else
            {
                btnActiveVolts.IsEnabled = true;
                labelActiveVolts.IsEnabled = true;
            }

            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreeCiCount == 0)
            {
                btnCounterInputsPlus.IsEnabled = false;
                labelCounterInputs.IsEnabled = false;
            }
            else
            {
                btnCounterInputsPlus.IsEnabled = true;
                labelCounterInputs.IsEnabled = true;
            }

            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveLoopCount == 0)
            {
                btnPassiveLoops.IsEnabled = false;
                labelPassiveLoops.IsEnabled = false;
            }
            else
            {
                btnPassiveLoops.IsEnabled = true;
                labelPassiveLoops.IsEnabled = true;
            }

            if (PointConfig.IoConfiguration.AllocatedIoConfig.FreePassiveVoltageCount == 0)
            {
                btnPassiveVolts.IsEnabled = false;
                labelPassiveVolts.IsEnabled = false;
            }
            else
            {
                btnPassiveVolts.IsEnabled = true;
                labelPassiveVolts.IsEnabled = true;
            }
        }

        /// <summary>
        /// Update the IO-fixed and user-configured IO table.
        /// </summary>
        public void UpdatePinUsesTable()
        {
            labelDiPin0.Text = "";
            labelDiPin1.Text = "";
            // TableSetIoPinNumber has no branch for pin 2, so this fixed "Modbus" text is the only
            // value labelDiPin2 ever shows.
            labelDiPin2.Text = "Modbus";
            labelDiPin3.Text = "";
            labelDiPin4.Text = "";
            labelDiPin5.Text = "";
            labelDiPin6.Text = "";
            labelDiPin7.Text = "";

            // Channels are looked up by pin index. GetPinNumber turns each index into the terminal
            // pin number, and the labels count terminals from 0 (pin 11 is label 10).
            for (int i = 0; i < IoConfig.TotalPins; i++)
            {
                // The cases that read io.PdbName assume a channel exists at this index, so those
                // pin uses must come from an allocated channel.
                IoChannel io = PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(i);
                int pin = IoConfig.GetPinNumber(i) - 1;

                PinType use = PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(i);
                switch (use)
                {
                    case PinType.UsedForModbusSlaveAddress:
                        //No known decent way to display this. Needs both the modbus address and the slave address to do it decently
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.UsedForModbusComms:
                        TableSetIoPinNumber(pin, "Modbus");
                        break;

                    // SDI-12 shares pins with Modbus. Pin 0 reads "SDI-12" only when GetPinUse(3)
                    // is also SDI-12, and pin 2 only when GetPinUse(5) is. Every other SDI-12 pin
                    // is labelled "Modbus".
                    case PinType.UsedForSDI12Comms:

                        //Ugly, hard coded
                        if (
                            (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(3) == PinType.UsedForSDI12Comms) &&
                            (pin == 0)
                            )
                        {
                            TableSetIoPinNumber(pin, "SDI-12");
                        }
                        else if (
                            (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(5) == PinType.UsedForSDI12Comms) &&
                            (pin == 2)
                            )
                        {
                            TableSetIoPinNumber(pin, "SDI-12");
                        }
                        else
                        {
                            TableSetIoPinNumber(pin, "Modbus");
                        }

                        break;

                    case PinType.DigitalInput:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.DigitalOutput:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.CounterInput:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.OutputActiveCurrentLoop:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.OutputActiveVoltage:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.Unused:
                        TableSetIoPinNumber(pin, "");
                        break;

                    case PinType.UsedForAnalogCConfigurableWatchdog:
                        TableSetIoPinNumber(pin, "Modbus STALE");
                        break;

                    case PinType.UsedForAnalogIConfigurableWatchdog:
                        int PinFound = -1;
                        // The continue does not stop the loop, so PinFound ends at the highest
                        // index whose use is UsedForModbusComms, not the first.
                        for (int j = 0; j < IoConfig.TotalPins; j++)
                        {
                            if (PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(j) == PinType.UsedForModbusComms)
                            {
                                PinFound = j;
                                continue;
                            }
                        }
                        // A watchdog input pin with no Modbus comms pin anywhere in the table is a
                        // configuration this screen refuses to draw, and it throws.
                        if (PinFound == -1)
                        {
                            throw new InvalidOperationException("Cannot find modbus for INPUT watchdog");
                        }
                        TableSetIoPinNumber(pin, "Modbus FI" + PointConfig.IoConfiguration.AllocatedIoConfig.FindIoChannel(PinFound).PdbName);
                        break;

                    case PinType.UsedForAnalogVConfigurableWatchdog:
                        TableSetIoPinNumber(pin, "Modbus");
                        break;

                    case PinType.InputPassiveVoltage:
                        TableSetIoPinNumber(pin, io.PdbName);
                        break;

                    case PinType.OutputActiveVoltage2:
                        TableSetIoPinNumber(pin, "Analog O/V2/IO2");
                        break;

                    case PinType.UsedForAnalogCCurrentLoopInput2:
                        TableSetIoPinNumber(pin, "IO2");
                        break;

                    case PinType.UsedForAnalogVVoltageInput2:
                        TableSetIoPinNumber(pin, "IO2");
                        break;

                    //Serial protocol pin uses
                    case PinType.UsedForPeldevex:
                        TableSetIoPinNumber(pin, "SatLink");
                        break;

                    case PinType.UsedForMainstream:
                        TableSetIoPinNumber(pin, "Mainstream");
                        break;

                    case PinType.UsedForDorsaNix:
                        TableSetIoPinNumber(pin, "Argent");
                        break;


                    default:
                        // Every PinType value needs a case above. A new value reaching this switch
                        // throws on every add, delete or refresh of the table.
                        throw new InvalidOperationException("LogicParameterHost.UpdatePinUsesTable : Pin number " + pin + " has unknown use " + PointConfig.IoConfiguration.AllocatedIoConfig.GetPinUse(i));

                } //Switch

            } //For

        } //Function

        /// <summary>
        /// Used to set the relevant label in the pin use table.
        /// </summary>
        /// <param name="IoPinNumber"> The IO pin to be updated as a number. </param>
        /// <param name="UsedFor"> The label to fill in 'Used for...' field.</param>
        private void TableSetIoPinNumber(int IoPinNumber, string UsedFor)
        {
            // Only pins 0, 1 and 3 to 7 have a label here. Any other pin number changes neither a
            // label nor a rectangle.
            if (IoPinNumber == 0)
            {
                labelDiPin0.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 1)
            {
                labelDiPin1.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 3)
            {
                labelDiPin3.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 4)
            {
                labelDiPin4.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 5)
            {
                labelDiPin5.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 6)
            {
                labelDiPin6.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }

            if (IoPinNumber == 10)
            {
                labelDiPin7.Text = UsedFor;
                SetIoPinPainting(UsedFor, IoPinNumber);
            }
        }

        /// <summary>
        /// Sets the colour of the IO diagram at the bottom of the page.
        /// </summary>
        /// <param name="UsedFor">What the pin is used for.</param>
        /// <param name="IoPinNumber">The number of the pin.</param>
        private void SetIoPinPainting(string UsedFor, int IoPinNumber)
        {
            //Don't play with the grey things at the end where there are no rectangles
            switch (IoPinNumber - 0)
            {
                // Only the listed cases repaint a rectangle, and any other value leaves it as it
                // was. An empty UsedFor turns the rectangle back to light grey, and any other text
                // paints it in the configured colour.
                case 0:
                    //highlight if not left empty
                    if (UsedFor != "")
                        rectDi0.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi0.Fill = Brushes.LightGray; 
                    break;

                case 1:
                    if (UsedFor != "")
                        rectDi1.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi1.Fill = Brushes.LightGray; 
                    break;

                case 3:
                    if (UsedFor != "")
                        rectDi3.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi3.Fill = Brushes.LightGray; 
                    break;

                case 4:
                    if (UsedFor != "")
                        rectDi4.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi4.Fill = Brushes.LightGray; 
                    break;

                case 5:
                    if (UsedFor != "")
                        rectDi5.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi5.Fill = Brushes.LightGray; 
                    break;

                case 6:
                    if (UsedFor != "")
                        rectDi6.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi6.Fill = Brushes.LightGray; 
                    break;

                case 10:
                    if (UsedFor != "")
                        rectDi7.Fill = FindConfiguratorColour(Solmevex.Properties.Settings.Default.ColourToConfigure);
                    else
                        rectDi7.Fill = Brushes.LightGray;
                    break;
            }

        }


        Brush FindConfiguratorColour(string ColourString)
        {
            // Used for any colour name other than the exact strings "Black", "Grey" and "Yellow",
            // including an empty setting.
            Brush ReturnBrush = new SolidColorBrush(Colors.LightGray);

            switch(ColourString)
            {
                case "Black":
                    // ConvertFromString returns object, so the result is cast to SolidColorBrush.
                    // Each call builds a new brush.
                    ReturnBrush = new BrushConverter().ConvertFromString("#FF000000") as SolidColorBrush;
                    break;

                case "Grey":
                    ReturnBrush = new BrushConverter().ConvertFromString("#FF9B9B9B") as SolidColorBrush;
                    break;

                case "Yellow":
                    ReturnBrush = new BrushConverter().ConvertFromString("#FFF8E108") as SolidColorBrush;
                    break;

                //Default is light grey
            }
            return ReturnBrush;
        }


        /// <summary>
        /// Notify the collection view that a refresh is needed as the underlying points configured value/name could have changed
        /// </summary>
        public void RefreshCollectionView()
        {
            pointsListPointsPage.SelectedIndex = 0; // 28/11/2019 added to keep SortedPointsCollectionViewSource synchronised with items shown in pointslist (when switching from polled to update it assumes the first item is selected)

            // The key must match the CollectionViewSource in the XAML resources, or the cast
            // yields null and the next line throws.
            CollectionViewSource collectionViewSource = this.Resources["SortedPointsCollectionView"] as CollectionViewSource;

            //Hook up the filtering
            collectionViewSource.Filter += new FilterEventHandler(SortedPointsCollectionView_Filter);

            //Apply the changes
            pointsListPointsPage.Items.Refresh();
        }

        /// <summary>
        /// Deals with the showing and hiding of points in the list. A point will be displayed if configured is true or name does
        /// not contain FREE and it is not a string point..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SortedPointsCollectionView_Filter(Object sender, FilterEventArgs e)
        {
            // Items that are not a Point leave e.Accepted at its default of true, so they stay
            // visible.
            PointCommon.Point p = e.Item as PointCommon.Point;

            if (p != null)
            {
                // && binds tighter than ||, so a point is shown when it is configured, or when its
                // name lacks "FREE" and it is not a StringPoint. A configured StringPoint is
                // shown, while an unconfigured point named "FREE_3" is hidden. The "FREE" match is
                // case-sensitive.
                if ((p.IsConfigured == true) || 
                    (p.Name.Contains("FREE") == false) && (!(p is StringPoint))
                    )
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }

        }

        /// <summary>
        /// Populate the points list with selected data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxIsSelectedForUse_Checked(object sender, RoutedEventArgs e)
        {
            // Both Checked and Unchecked use this handler, so toggling a point's box re-runs the
            // filter in either direction.
            RefreshCollectionView();
        }

        /// <summary>
        /// To pass the mouse wheel event to the listview and not the control that has focus already.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pointsList_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // The original event is marked handled so the ListView does not scroll itself. A
                // copy is raised on the parent, so the enclosing panel gets the wheel instead.
                e.Handled = true;
                // A routed event args object cannot be raised twice, so a fresh one with the same
                // device, time and delta is built.
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                // The sender must sit directly inside a UIElement, as it does in the StackPanel
                // here. Any other parent makes the cast or the RaiseEvent call throw.
                UIElement parent = (UIElement)((Control)sender).Parent;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
