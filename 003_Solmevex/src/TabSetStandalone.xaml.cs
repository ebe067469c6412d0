using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// The tab set of a standalone data logger configuration: its I/O channels and its points, as
    /// the other tab sets show them.
    /// </summary>
    public partial class TabSetStandalone : UserControl
    {
        public static RoutedCommand AddIoCommand = new RoutedCommand();
        public static RoutedCommand AddSerialInputCommand = new RoutedCommand();
        public static RoutedCommand DeleteConfiguredIoCommand = new RoutedCommand();
        public static RoutedCommand SerialChannelSettingsCommand = new RoutedCommand();

        public PointConfiguration PointConfig;

        private WindowMain _mw;

        public TabSetStandalone()
        {
            InitializeComponent();

            CommandBindings.Add(new CommandBinding(AddIoCommand, ExecutedAddIoCommand));
            CommandBindings.Add(new CommandBinding(AddSerialInputCommand, ExecutedAddSerialInputCommand));
            CommandBindings.Add(new CommandBinding(DeleteConfiguredIoCommand, ExecutedDeleteConfiguredIoCommand));
            CommandBindings.Add(new CommandBinding(SerialChannelSettingsCommand, ExecutedSerialChannelSettingsCommand));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _mw = (WindowMain)Window.GetWindow(this);
            PointConfig = _mw.PointConfig;
            DataContext = PointConfig;
            listViewChannels.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
        }

        private void ExecutedAddIoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            PointConfig.IoConfiguration.AddIo((ChannelType)e.Parameter);
            IoChanged();
        }

        private void ExecutedAddSerialInputCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WindowNewSerialChannel dialog = new WindowNewSerialChannel(PointConfig) { ShowInTaskbar = false, Owner = _mw };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            switch (dialog.ProtocolType)
            {
                case SerialProtocolNames.Modbus:
                    if (dialog.SerialStandard == SerialStandards.RS485Full)
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Full);
                    else if (dialog.SerialStandard == SerialStandards.RS485Half)
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS485Half);
                    else
                        PointConfig.IoConfiguration.AddIo(ChannelType.ModbusRS232);
                    break;
                case SerialProtocolNames.Sdi12:
                    PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12);
                    break;
                case SerialProtocolNames.DorsaNix:
                    PointConfig.IoConfiguration.AddIo(ChannelType.DorsaNix);
                    break;
                case SerialProtocolNames.SatLink:
                    PointConfig.IoConfiguration.AddIo(ChannelType.PeldevexCT);
                    break;
                case SerialProtocolNames.Mainstream:
                    PointConfig.IoConfiguration.AddIo(ChannelType.Mainstream);
                    break;
                case SerialProtocolNames.Sdi12Multidrop:
                    PointConfig.IoConfiguration.AddIo(ChannelType.Sdi12Multidrop);
                    break;
            }
            // Serial points are renamed before they are switched to floating point.
            _mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
            _mw.PointConfig.SetSerialPointsToFloatingPoint();
            IoChanged();
        }

        private void ExecutedDeleteConfiguredIoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            IoChannel io = (IoChannel)((Button)e.OriginalSource).DataContext;
            // The channel's settings are kept while it is still in the list, as the other tab
            // sets do.
            PointConfig.IoConfiguration.RetrieveChannelSpecificsOnDelete(io);
            PointConfig.IoConfiguration.AllocatedIoConfig.Channels.Remove(io);
            PointConfig.IoConfiguration.RemoveIo(io.ChannelType);
            PointConfig.IoConfiguration.FillInChannelSpecifics();
            IoChanged();
        }

        private void ExecutedSerialChannelSettingsCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SerialIoChannel channel = listViewChannels.SelectedItem as SerialIoChannel;
            if (channel == null)
            {
                return;
            }
            Window dialog = null;
            if (channel.SerialProtocol is SerialProtocolModbus)
                dialog = new WindowModbusOptions(channel);
            else if (channel.SerialProtocol is SerialProtocolSdi12)
                dialog = new WindowSdi12Options(channel);
            else if (channel.SerialProtocol is SerialProtocolSdi12Multidrop)
                dialog = new WindowSdi12MultidropOptions(channel);
            if (dialog == null)
            {
                return;
            }
            dialog.ShowInTaskbar = false;
            dialog.Owner = _mw;
            if (dialog.ShowDialog() == true)
            {
                _mw.UpdateTitle();
            }
        }

        /// <summary>
        /// Redraws the channels, free counts, pin uses and points after a channel was added or
        /// removed, and marks the configuration changed.
        /// </summary>
        private void IoChanged()
        {
            listViewChannels.ItemsSource = PointConfig.IoConfiguration.AllocatedIoConfig.Channels;
            listViewChannels.Items.Refresh();
            UpdateAvailableLabels();
            UpdatePinUsesTable();
            _mw.PointConfig.SetConfiguredFlagAndRenameSerialPoints();
            RefreshCollectionView();
            PointConfig.Dirty = true;
            _mw.UpdateTitle();
        }

        public void UpdateAvailableLabels()
        {
            AllocatedIoConfig io = PointConfig.IoConfiguration.AllocatedIoConfig;
            SetAvailable(labelDi, buttonAddDi, "DI", io.FreeDiCount);
            SetAvailable(labelPassiveVoltage, buttonAddPassiveVoltage, "Pass volts", io.FreePassiveVoltageCount);
            SetAvailable(labelActiveLoop, buttonAddActiveLoop, "Act loops", io.FreeActiveLoopCount);
            SetAvailable(labelPassiveLoop, buttonAddPassiveLoop, "Pass loops", io.FreePassiveLoopCount);
            SetAvailable(labelActiveVoltage, buttonAddActiveVoltage, "Act volts", io.FreeActiveVoltageCount);
            SetAvailable(labelCounterInput, buttonAddCounterInput, "Count in", io.FreeCiCount);
            // A serial channel can be added while any serial type has a free slot.
            buttonAddSerial.IsEnabled = io.FreeModbusRS232Count > 0 || io.FreeModbusRS485FullCount > 0 || io.FreeModbusRS485HalfCount > 0
                || io.FreeSdi12Count > 0 || io.FreeDorsaNixCount > 0 || io.FreePeldevexCTCount > 0 || io.FreeMainstreamCount > 0
                || (io.FreeSdi12MultidropCount > 0 && !(PointConfig is PointConfigurationGreen));
        }

        private static void SetAvailable(Label label, Button button, string name, int free)
        {
            label.Content = name + " x " + free;
            label.IsEnabled = free > 0;
            button.IsEnabled = free > 0;
        }

        /// <summary>
        /// One line per connector pin: the channel on it, or its use when no channel sits there.
        /// </summary>
        public void UpdatePinUsesTable()
        {
            AllocatedIoConfig io = PointConfig.IoConfiguration.AllocatedIoConfig;
            List<string> pinUses = new List<string>();
            for (int pin = IoConfig.MinPinIndex; pin <= IoConfig.MaxPinIndex; pin++)
            {
                IoChannel channel = io.FindIoChannel(pin);
                pinUses.Add("Pin " + IoConfig.GetPinNumber(pin) + ": " + (channel != null ? channel.PdbName : io.GetPinUse(pin).ToString()));
            }
            itemsControlPinUses.ItemsSource = pinUses;
        }

        public void RefreshCollectionView()
        {
            pointsList.SelectedIndex = -1;
            pointsList.Items.Refresh();
        }

        public void SortedPointsCollectionView_Filter(object sender, FilterEventArgs e)
        {
            PointCommon.Point p = e.Item as PointCommon.Point;
            if (p != null)
            {
                e.Accepted = p.IsConfigured;
            }
        }

        private void SelectItemOnBtnClick(object sender, MouseButtonEventArgs e)
        {
            ((ListBoxItem)sender).IsSelected = true;
        }
    }
}
