using System;
using System.IO;
using System.IO.Ports;
using log4net;

namespace Medina
{
    /// <summary>
    /// The serial transport between the program and an RTU, as an IRtuConnection over a serial
    /// port. The port is opened when the connection is created, with the serial port defaults
    /// (9600 baud, 8 data bits, no parity, one stop bit): nothing in the code names other
    /// settings.
    /// </summary>
    public class SerialConnection : IRtuConnection
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SerialConnection));

        private SerialPort port;

        /// <summary>
        /// Opens the named port. A port that cannot be opened is logged and left closed, which
        /// IsConnectionOpen then reports.
        /// </summary>
        /// <param name="portName">The port, e.g. COM3.</param>
        public SerialConnection(string portName)
        {
            port = new SerialPort(portName);
            port.DataReceived += new SerialDataReceivedEventHandler(Port_DataReceived);

            try
            {
                port.Open();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                log.Error("Opening port " + portName + " failed: " + e.Message);
            }
        }

        /// <summary>
        /// event for when the connection closes
        /// </summary>
        public event EventHandler ConnectionClosed;

        /// <summary>
        /// event when we received data from the sending port.
        /// </summary>
        public event EventHandler<ReceivedDataEventArgs> ReceivedData;

        /// <returns>true open, false closed</returns>
        public bool IsConnectionOpen()
        {
            return port.IsOpen;
        }

        /// <summary>
        /// send bytes out the connection path
        /// </summary>
        /// <param name="data">payload</param>
        /// <returns>(0) success, (&lt; 0) failure</returns>
        public int SendData(byte[] data)
        {
            try
            {
                port.Write(data, 0, data.Length);
                return 0;
            }
            catch (Exception e) when (e is InvalidOperationException || e is IOException || e is TimeoutException)
            {
                log.Error("Writing to port " + port.PortName + " failed: " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// closes the connection
        /// </summary>
        public void CloseConnection()
        {
            port.Close();

            if (ConnectionClosed != null)
            {
                ConnectionClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hands on the bytes waiting in the port.
        /// </summary>
        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte[] data = new byte[port.BytesToRead];
            int count = port.Read(data, 0, data.Length);

            if (count > 0 && ReceivedData != null)
            {
                Array.Resize(ref data, count);
                ReceivedData(this, new ReceivedDataEventArgs() { MessageContent = data });
            }
        }
    }
}
