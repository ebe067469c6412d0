using log4net;
using PointCommon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowSdi12Options.xaml
    /// </summary>
    public partial class WindowSdi12Options : Window
    {
        private SerialIoChannel _SerialIoChannel;

        /// <summary>
        /// This command is used to close the window and apply the changes.
        /// </summary>
        /// 
        public static RoutedCommand OkCommand = new RoutedCommand();

        private Sdi12SensorAddressType _SensorAddress;
        /// <summary>
        /// The combo box lists every Sdi12SensorAddressType value, so the value here must be a
        /// defined member to show as selected.
        /// </summary>
        public Sdi12SensorAddressType SensorAddress
        {
            get { return _SensorAddress; }
            set
            {
                if (value != _SensorAddress)
                {
                    _SensorAddress = value;
                }
            }
        }

        private int _SensorBootTime;
        public int SensorBootTime
        {
            get { return _SensorBootTime; }
            set
            {
                if (value != _SensorBootTime)
                {
                    _SensorBootTime = value;
                }
            }
        }

        private bool _SensorRequiresAdditionalBreak;
        public bool SensorRequiresAdditionalBreak
        {
            get { return _SensorRequiresAdditionalBreak; }
            set
            {
                if (value != _SensorRequiresAdditionalBreak)
                {
                    _SensorRequiresAdditionalBreak = value;
                }
            }
        }

        public WindowSdi12Options(SerialIoChannel sc)
        {
            InitializeComponent();

            _SerialIoChannel = sc;
            // The channel's protocol must be a SerialProtocolSdi12. Any other type makes sp null,
            // and the reads below throw.
            SerialProtocolSdi12 sp = _SerialIoChannel.SerialProtocol as SerialProtocolSdi12;

            // Loaded from the protocol before the bindings read them. Edits stay in this window
            // until OK copies them back.
            _SensorAddress = sp.SensorAddress;
            _SensorBootTime = sp.SensorBootTime;
            _SensorRequiresAdditionalBreak = sp.SensorRequiresAdditionalBreak;
            this.DataContext = this;

            CommandBinding okCommand = new CommandBinding(OkCommand, ExecutedOkCommand, CanExecuteNumberNoValidationErrors);
            this.CommandBindings.Add(okCommand);

        }

        /// <summary>
        /// This is executed when the OK command is invoked. It applies the sensor settings to the serial protocol and closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedOkCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SerialProtocolSdi12 sp = _SerialIoChannel.SerialProtocol as SerialProtocolSdi12;
            // All three values are written together, and only on OK. Cancel leaves the protocol
            // unchanged.
            sp.SensorAddress = this.SensorAddress;
            sp.SensorBootTime = this.SensorBootTime;
            sp.SensorRequiresAdditionalBreak = this.SensorRequiresAdditionalBreak;
            _SerialIoChannel.SerialProtocol = sp;

            this.DialogResult = true;
        }

        /// <summary>
        /// Can execute if the window has no validation errors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanExecuteNumberNoValidationErrors(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Validator.IsValid(this) == true)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void comboBoxSensorAddress_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Acts only on a change from one address to another. The first selection, which has
            // nothing removed, and a cleared selection are ignored.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                // The TwoWay SelectedItem binding also sets SensorAddress, so both paths store the
                // same value.
                _SensorAddress = (Sdi12SensorAddressType)e.AddedItems[0];
            }
        }
    }
}
