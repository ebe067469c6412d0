using System.Collections.Generic;
using System.Windows;
using PointCommon;

namespace Solmevex
{
    /// <summary>
    /// Asks which serial protocol, and for Modbus and DNP3 serial which electrical standard, a new
    /// serial channel uses. The tab sets read ProtocolType and SerialStandard after OK and add the
    /// matching channel type.
    /// </summary>
    public partial class WindowNewSerialChannel : Window
    {
        public string ProtocolType { get; private set; }

        public string SerialStandard { get; private set; }

        public WindowNewSerialChannel(PointConfiguration pc)
        {
            InitializeComponent();

            // DNP3 serial exists only on the DNP3 stack, and Green units carry no SDI-12 multidrop
            // channel, as the tab sets' serial counts say.
            List<string> protocols = new List<string>();
            if (pc.Stack == StackType.DNP3)
            {
                protocols.Add(SerialProtocolNames.Dnp3Serial);
            }
            protocols.Add(SerialProtocolNames.Modbus);
            protocols.Add(SerialProtocolNames.Sdi12);
            protocols.Add(SerialProtocolNames.DorsaNix);
            protocols.Add(SerialProtocolNames.SatLink);
            protocols.Add(SerialProtocolNames.Mainstream);
            if (!(pc is PointConfigurationGreen))
            {
                protocols.Add(SerialProtocolNames.Sdi12Multidrop);
            }
            comboBoxProtocol.ItemsSource = protocols;
            comboBoxProtocol.SelectedIndex = 0;

            comboBoxSerialStandard.ItemsSource = new string[] { SerialStandards.RS232, SerialStandards.RS485Full, SerialStandards.RS485Half };
            comboBoxSerialStandard.SelectedIndex = 0;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            ProtocolType = (string)comboBoxProtocol.SelectedItem;
            SerialStandard = (string)comboBoxSerialStandard.SelectedItem;
            DialogResult = true;
        }
    }

    /// <summary>
    /// The protocol names WindowNewSerialChannel returns; TabSetDnp3 compares the same texts
    /// written out.
    /// </summary>
    public class SerialProtocolNames
    {
        public const string Dnp3Serial = "Dnp3Serial";
        public const string Modbus = "Modbus";
        public const string Sdi12 = "SMar11";
        public const string DorsaNix = "DorsaNix";
        public const string SatLink = "Peldevex";
        public const string Mainstream = "Mainstream";
        public const string Sdi12Multidrop = "Sdi12Multidrop";
    }

    /// <summary>
    /// The serial standards WindowNewSerialChannel returns.
    /// </summary>
    public class SerialStandards
    {
        public const string RS232 = "RS232";
        public const string RS485Full = "RS485FullDuplex";
        public const string RS485Half = "RS485HalfDuplex";
    }

    /// <summary>
    /// The name TabSetWits reads the serial standards under.
    /// </summary>
    public class SerialPortHardware
    {
        public class SerialStandards : Solmevex.SerialStandards { }
    }
}

namespace PointCommon.Wits
{
    /// <summary>
    /// The names TabSetWits reads the protocol names under.
    /// </summary>
    public class SerialProtocols : Solmevex.SerialProtocolNames
    {
        public const string ModbusRS232 = Modbus;
        public const string PeldevexCT = SatLink;
    }
}
