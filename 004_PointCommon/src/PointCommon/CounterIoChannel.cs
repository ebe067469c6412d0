/*
 * Describes a counter I/O channel that adds three settings to the type, pin index and name kept by
 * IoChannel: an initial value, a rollover value and a debounce value. The constructor writes the
 * three backing fields directly, so no PropertyChanged event fires while the object is being
 * built. After construction, each setter raises an event named after its property, but only when
 * the new value differs from the stored one.
 */
using PointCommon;

namespace PointCommon
{
    public class CounterIoChannel : IoChannel
    {
        #region Initial Value

        uint _initialValue;

        public uint InitialValue
        {
            get
            {
                return _initialValue;
            }
            set
            {
                // Assigning the value already held is ignored, so listeners never see an event for
                // a write that changed nothing.
                if (value != _initialValue)
                {
                    _initialValue = value;
                    NotifyPropertyChanged("InitialValue");
                }
            }
        }

        #endregion

        #region Rollover Value
        
       uint _rolloverValue;

        public uint RolloverValue
        {
            get
            {
                return _rolloverValue;
            }
            set
            {
                if (value != _rolloverValue)
                {
                    _rolloverValue = value;
                    NotifyPropertyChanged("RolloverValue");
                }
            }
        }

#endregion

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

        public CounterIoChannel(PointCommon.ChannelType ct, int pinind, string pdbname, 
            uint initialvalue, uint rollovervalue, uint debounce) :
            base(ct, pinind, pdbname)
        {
            // Fields are set here rather than through the properties, which keeps construction
            // silent toward any PropertyChanged subscribers.
            _initialValue = initialvalue;
            _rolloverValue = rollovervalue;
            _debounceValue = debounce;
        }
    }
}
