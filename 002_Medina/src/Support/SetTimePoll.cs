using System;
using System.Linq;

using Medina;

namespace Support
{
    internal class SetTimePoll : MedinaMessagePoll
    {
        private Time _time;               // Time

        public SetTimePoll(bool isAlternate, DateTime time)
            : base(0x30, 0x30, isAlternate)
        {
            _messageName = "Set time poll";
            _messageIdent = "51";
            _time = new Time(time);
        }

        public Time TimeValue
        {
            get { return _time; }
        }

        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.SET_TIME_POLL);
            AddTime(this._time);
            return _buf.ToArray();
        }

        #endregion

        #region Output

        public override string ToString()
        {
            return base.ToString() + "  New time: " + _time.ToString();
        }


        #endregion
    }
}
