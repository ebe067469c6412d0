using System.ComponentModel;
using System.Net;

namespace PointCommon
{
    /// <summary>
    /// A packet-data route. An IP or GPRS end point given as "address:port" is held as
    /// GprsEndPointIP when the address is an IP address and as GprsEndPointDNS otherwise; a PSTN or
    /// GWL route keeps only its number. A change of protocol is notified.
    /// </summary>
    public class RouteGprs : INotifyPropertyChanged
    {
        private MediaProtocolType mediaProtocol;

        public event PropertyChangedEventHandler PropertyChanged;

        public enum EndPointType
        {
            PstnOrGwl,
            IpAddress,
            Gprs
        }

        public RouteGprs(string endPoint, EndPointType endPointType, MediaProtocolType mediaProtocol, int index)
        {
            EndPoint = endPoint;
            Type = endPointType;
            this.mediaProtocol = mediaProtocol;
            Index = index;
            if (endPointType != EndPointType.PstnOrGwl)
            {
                int colon = endPoint.LastIndexOf(':');
                string host = colon < 0 ? endPoint : endPoint.Substring(0, colon);
                int port = colon < 0 ? 0 : int.Parse(endPoint.Substring(colon + 1));
                IPAddress address;
                if (IPAddress.TryParse(host, out address))
                {
                    GprsEndPointIP = new IPEndPoint(address, port);
                }
                else
                {
                    GprsEndPointDNS = new DnsEndPoint(host, port);
                }
            }
        }

        public string EndPoint { get; private set; }

        public EndPointType Type { get; private set; }

        public int Index { get; private set; }

        public MediaProtocolType MediaProtocol
        {
            get { return mediaProtocol; }
            set
            {
                if (value != mediaProtocol)
                {
                    mediaProtocol = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("MediaProtocol"));
                    }
                }
            }
        }

        public IPEndPoint GprsEndPointIP { get; private set; }

        public DnsEndPoint GprsEndPointDNS { get; private set; }
    }
}
