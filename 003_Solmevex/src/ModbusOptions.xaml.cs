using log4net;
using PointCommon;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

using System.IO.Ports;
using System.Windows;

namespace Solmevex { 
	/// <summary>
	/// Interaction logic for ModbusOptions.xaml
	/// </summary>
	public partial class WindowModbusOptions : System.Windows.Window {

		private SerialIoChannel localSerialChannelObject;
	    public SerialProtocolModbus localProtocolObject;
 
	    /// <summary>
        /// The main window constructor.  Because it is a Window (rather than a Page in a Nav Window)
        /// the constructor receives a PointCommon serial I/O channel whose Modbus settings are edited
        /// </summary>
	    /// <param name="sc"></param>
		public WindowModbusOptions(SerialIoChannel sc)
		{
			// Initialize the XAML page
			InitializeComponent();
            
			// save a reference to the channel
		    localSerialChannelObject = sc;

            // work on a copy of the channel's Modbus protocol object
            SerialProtocolModbus devices = localSerialChannelObject.SerialProtocol as SerialProtocolModbus;
            // The dialog edits this copy so that Cancel leaves the channel untouched. The
            // channel's protocol must be a SerialProtocolModbus, or the cast yields null and this
            // line throws.
            localProtocolObject = new SerialProtocolModbus(devices.BaudRate, devices.SerialSettings, devices.ModbusSlaveAddress, devices.ModbusVariant, devices.ResponseTimeout, devices.CommandDelay, devices.BootTime, devices.ModbusWakeup);
            
			// assign the binding
			this.DataContext = localProtocolObject;

			// set the OK button binding so we have a callback for when it is
			// pressed
			var binding = new CommandBinding(Solmevex.WindowModbusOptions.OkCommand, ExecutedOkCommand, CanExecuteNumberNoValidationErrors);
			// Without this binding, OkCommand has no handler and the OK button stays disabled.
			this.CommandBindings.Add(binding);
		}

		/// <summary>
		/// This object defines a Routed Command for the Ok button that we use as a method to popluate the underlying object data 
		/// </summary>
		public static RoutedCommand OkCommand = new RoutedCommand();

        // This is the Ok button call back.
        // Save the updated protocol object to the channel
        /// <summary>
        /// When the OK button is pressed, this method writes the local changes to the passed object
        /// and then exits
        /// </summary>
		void ExecutedOkCommand(object sender, ExecutedRoutedEventArgs e)
		{
            // Only OK replaces the channel's protocol, and it swaps in the whole edited object.
            localSerialChannelObject.SerialProtocol = localProtocolObject;
            // This must come after the assignment, because setting DialogResult closes the window
            // and makes ShowDialog return true.
            this.DialogResult = true;
		}

        /// <summary>
        /// OK can only be pressed when there are no validation issues - valid data values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void CanExecuteNumberNoValidationErrors(object sender, CanExecuteRoutedEventArgs e) {
			// While this is false, OK stays disabled. A setter that throws leaves a binding error
			// through ValidatesOnExceptions.
			if (Validator.IsValid(this)) {
				e.CanExecute = true;
			}
			else {
				e.CanExecute = false;
			}
		}

	}
}
