/*
 * Extends IoChannel with a settle time that is set at construction and can later be changed
 * through a property that raises change notification.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;

namespace PointCommon
{    
    /// <summary>
    /// Implements a channel wrapper that deals with reading analogue inputs
    /// </summary>
    public class ActiveAnalogueIoChannel : IoChannel
    {
        uint _SettleTime;

        public ActiveAnalogueIoChannel(ChannelType ct, int pinind, string pdbname, uint settletime)
            : base(ct, pinind, pdbname)
        {
            _SettleTime = settletime;
        }

        public uint SettleTime
        {
            get { return _SettleTime; }
            set
            {
                // Equal values are ignored, so assigning the current value raises no SettleTime
                // change notification.
                if (value != _SettleTime)
                {
                    _SettleTime = value;
                    NotifyPropertyChanged("SettleTime");
                }
            }
        }
    }
}
