/*
 * An I/O channel that holds a serial protocol object, chosen in the constructor from the channel
 * type. It re-raises that protocol's property changes as its own, so listeners on the channel see
 * them.
 */
namespace PointCommon
{
  using System.ComponentModel;
  using Localization;

  public class SerialIoChannel : PointCommon.IoChannel
  {
    private PointCommon.SerialProtocol serialProtocol;

    public SerialIoChannel(
      PointCommon.ChannelType ct,
      int pinind,
      string pdbname)
      : base(ct, pinind, pdbname)
    {
      // The channel type is shifted by an embedded base so the cases count from it. Results 0 to 2
      // share Modbus, and 3, 4, 6 and 7 each map to one protocol. Result 5, like any other
      // unlisted value, leaves serialProtocol null.
      switch ((int) ct - EmbeddedDataReader.ReadInt32(1788))
      {
        case 0:
        case 1:
        case 2:
          {
            // The Modbus defaults (baud rate, serial settings, variant and the numeric fields)
            // come from embedded data, not from the constructor arguments.
            var p = new PointCommon.SerialProtocolModbus(
              (BaudRateType) EmbeddedDataReader.ReadInt32(1792),
              (ModbusSerialSettingsType) EmbeddedDataReader.ReadInt32(1796),
              EmbeddedDataReader.ReadInt32(1800),
              (ModbusVariantType) EmbeddedDataReader.ReadInt32(1804),
              EmbeddedDataReader.ReadInt32(1808),
              EmbeddedDataReader.ReadInt32(1812),
              EmbeddedDataReader.ReadInt32(1816),
              EmbeddedDataReader.ReadInt32(1820) != 0);
            this.serialProtocol = p;
            break;
          }

        case 3:
          {
            var p = new PointCommon.SerialProtocolSdi12(
              (Sdi12SensorAddressType) EmbeddedDataReader.ReadInt32(1824),
              EmbeddedDataReader.ReadInt32(1828),
              EmbeddedDataReader.ReadInt32(1832) != 0);
            this.serialProtocol = p;
            break;
          }

        case 4:
          {
            var p = new PointCommon.SerialProtocolDorsaNix();
            this.serialProtocol = p;
            break;
          }

        case 6:
          {
            var p = new PointCommon.SerialProtocolMainstream();
            this.serialProtocol = p;
            break;
          }

        case 7:
          {
            var p = new PointCommon.SerialProtocolSdi12Multidrop(EmbeddedDataReader.ReadInt32(1836));
            this.serialProtocol = p;
            break;
          }
      }

      // The handler is attached only when a case assigned a protocol, so unlisted channel types
      // get no handler.
      if (this.serialProtocol != null)
      {
        this.SerialProtocol.PropertyChanged
          += this.SerialProtocolChanged;
      }
    }

    public PointCommon.SerialProtocol SerialProtocol
    {
      get
      {
        return this.serialProtocol;
      }

      set
      {
        // Assigning the same reference raises no notification.
        if (value != this.serialProtocol)
        {
          this.serialProtocol = value;
          this.NotifyPropertyChanged(EmbeddedStringReader.ReadString(2134));
        }
      }
    }

    public void SerialProtocolChanged(
      object sender,
      PropertyChangedEventArgs e)
    {
      // Events with a null property name are dropped rather than forwarded.
      if (e.PropertyName != null)
      {
        this.NotifyPropertyChanged(e.PropertyName);
      }
    }
  }
}
