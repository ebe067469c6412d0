/*
 * Abstract base for I/O channels that holds a channel type, a pin index and a name. The
 * constructor sets these three once, and they are exposed read-only afterwards. It also owns the
 * PropertyChanged event, which subclasses raise through NotifyPropertyChanged from the setters of
 * their own mutable settings.
 */
using Medina;
using PointCommon;
using System.ComponentModel;

namespace PointCommon
{
    public abstract class IoChannel : INotifyPropertyChanged
    {
        #region Class members

        /// <summary>
        /// Starts with an empty handler, so raising the event works even before anyone subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        protected PointCommon.ChannelType _channelType;

        public PointCommon.ChannelType ChannelType
        {
            get
            {
                return _channelType;
            }
        }

        public string FriendlyChannelType
        {
            get
            {
                // Recomputed on every read by passing the channel type to the converter; nothing
                // is cached.
                return EnumToFriendlyNameConverter.GetEnumDescription(_channelType);
            }
        }

        protected int _pinIndex;

        public int PinIndex
        {
            get
            {
                return _pinIndex;
            }
        }

        protected string _pdbName;
        
        public string PdbName
        {
            get
            {
                return _pdbName;
            }
        }


#endregion

        #region public Access Functions
        public override string ToString()
        {
            return ("Channel type : " + ChannelType + "; pinind : " + FriendlyChannelType
                + "; pdbname : " + PdbName);
        }
        #endregion

        public IoChannel(PointCommon.ChannelType ct, int pinind, string pdbname)
        {
            _channelType = ct;
            _pdbName = pdbname;
            _pinIndex = pinind;
        }

        #region private functions

        /// <summary>
        /// Protected so that only subclasses raise the event; an empty name is passed on as given.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
