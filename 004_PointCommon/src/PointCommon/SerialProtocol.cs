/*
 * Gives each serial protocol settings type a PropertyChanged event and a helper that raises it
 * with a property name; the three subclasses here add nothing beyond constructors.
 */
using System.ComponentModel;

namespace PointCommon
{
    public abstract class SerialProtocol : INotifyPropertyChanged
    {
        protected SerialProtocol()
            : base()
        {
            // Subscribing an empty handler keeps the event non-null, so NotifyPropertyChanged
            // works before anyone subscribes.
            PropertyChanged = delegate { };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class SerialProtocolMainstream : SerialProtocol
    {
        public SerialProtocolMainstream()
            : base()
        {
        }
    }

    public class SerialProtocolPeldevexCT : SerialProtocol
    {
        public SerialProtocolPeldevexCT()
            : base()
        {
        }
    }

    public class SerialProtocolDorsaNix : SerialProtocol
    {
        public SerialProtocolDorsaNix()
            : base()
        {
        }
    }
}
