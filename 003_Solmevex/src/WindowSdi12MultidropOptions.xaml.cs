using log4net;
using PointCommon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Solmevex
{
    /// <summary>
    /// Interaction logic for WindowSdi12MultidropOptions.xaml
    /// </summary>
    public partial class WindowSdi12MultidropOptions : Window
    {
        private SerialIoChannel _SerialIoChannel;

        /// <summary>
        /// This command is used to close the window and apply the changes.
        /// </summary>
        /// 
        public static RoutedCommand OkCommand = new RoutedCommand();

        /// <summary>
        /// No change notification is raised. The text box writes here, and the value is read back
        /// only when OK runs.
        /// </summary>
        private int _BusBootTime;
        /// <summary>
        /// This is the number of milliseconds following a sensor identify operation to allow any sensor on the bus to make a data
        /// logger available for a data transfer operation.
        /// </summary>
        public int BusBootTime
        {
            get { return _BusBootTime; }
            set
            {
                if (value != _BusBootTime)
                {
                    _BusBootTime = value;
                }
            }
        }

        public WindowSdi12MultidropOptions(SerialIoChannel sc)
        {
            InitializeComponent();

            _SerialIoChannel = sc;
            // The channel's protocol must be a SerialProtocolSdi12Multidrop. Any other type makes
            // sp null, and the read below it then throws.
            SerialProtocolSdi12Multidrop sp = _SerialIoChannel.SerialProtocol as SerialProtocolSdi12Multidrop;
            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;

            _BusBootTime = sp.BusBootTime;


            // The boot time binding uses ValidatesOnExceptions, so text that is not an int puts a
            // validation error on the text box.
            CommandBinding okCommand = new CommandBinding(OkCommand, ExecutedOkCommand, CanExecuteNumberNoValidationErrors);
            this.CommandBindings.Add(okCommand);

        }

        /// <summary>
        /// This is executed when the OK command is invoked. It applies the bus boot time to the serial protocol and closes the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutedOkCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SerialProtocolSdi12Multidrop sp = _SerialIoChannel.SerialProtocol as SerialProtocolSdi12Multidrop;
            // The protocol is changed only here. Closing with Cancel leaves it as it was.
            sp.BusBootTime = this.BusBootTime;
            _SerialIoChannel.SerialProtocol = sp;

            // Closes the window and makes ShowDialog return true. This throws if the window was
            // not shown with ShowDialog.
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
    }
}
