namespace PointCommon
{
    // Protocols built with their defaults, as the configuration file reader builds one of each
    // kind before it knows which the channel uses (as SerialProtocolMainstream and its siblings
    // are built).

    public partial class SerialProtocolModbus
    {
        public SerialProtocolModbus()
            : base()
        {
        }
    }

    public partial class SerialProtocolSdi12
    {
        public SerialProtocolSdi12()
            : base()
        {
        }
    }

    public partial class SerialProtocolSdi12Multidrop
    {
        public SerialProtocolSdi12Multidrop()
            : base()
        {
        }
    }
}
