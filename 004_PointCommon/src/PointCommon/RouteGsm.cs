using System.ComponentModel;

namespace PointCommon
{
    /// <summary>
    /// A GSM (dial-up) route: the number the outstation calls. Edits are notified so that a
    /// configuration holding the route sees them.
    /// </summary>
    public class RouteGsm : INotifyPropertyChanged
    {
        private string gsmNumber;

        public event PropertyChangedEventHandler PropertyChanged;

        public RouteGsm()
        {
        }

        public RouteGsm(string gsmNumber)
        {
            this.gsmNumber = gsmNumber;
        }

        public string GsmNumber
        {
            get { return gsmNumber; }
            set
            {
                if (value != gsmNumber)
                {
                    gsmNumber = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("GsmNumber"));
                    }
                }
            }
        }
    }
}
