/*
 * Describes a digital I/O channel that adds a debounce value to IoChannel; the constructor stores
 * it silently, and the setter raises PropertyChanged("DebounceValue") only when the value changes.
 */
using PointCommon;

namespace PointCommon
{
    public class DigitalIoChannel : IoChannel
    {
        #region Debounce Value

        uint _debounceValue;

        public uint DebounceValue
        {
            get
            {
                return _debounceValue;
            }
            set
            {
                if (value != _debounceValue)
                {
                    _debounceValue = value;
                    NotifyPropertyChanged("DebounceValue");
                }
            }
        }

#endregion

        public DigitalIoChannel(PointCommon.ChannelType ct, int pinind, string pdbname, uint debounce) :
            base(ct, pinind, pdbname)
        {
            _debounceValue = debounce;
        }
    }
}
