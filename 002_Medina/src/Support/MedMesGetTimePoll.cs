using System;
using System.Linq;
using System.Text;

using Medina;

namespace Support
{
    internal class HeaderOnlyPoll : MedinaMessagePoll
    {
        public HeaderOnlyPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Get time poll";
            _messageIdent = "50";
        }


        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.GET_TIME_POLL);
            return _buf.ToArray();
        }

        #endregion
    }

    internal class TimeResponse : MedinaMessageResponse
    {
        private Time _time;               // Outstation time

        public TimeResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet,
            Time time
            )
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Get time response";
            _messageIdent = "50";
            _time = time;
        }

        public Time TimeValue
        {
            get { return _time; }
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.GET_TIME_RESPONSE);

            AddTime(_time);

            return _buf.ToArray();
        }


        #endregion

        #region Output

        public override string ToString()
        {
            return base.ToString() + StringResources.ReadString(77453) + _time.ToString();
        }

        #endregion
    }


    internal class JulianTimePoll : MedinaMessagePoll
    {
        private DateTime _time;           // Time to transmit
        private bool _jpTime;             // Whether time is a JP time

        public JulianTimePoll(int groupAddress, int outstationNumber, bool isAlternate, DateTime time,
            bool jpTime)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "UTC time transmission poll";
            _messageIdent = "52";
            _time = time;
            _jpTime = jpTime;
        }

        public DateTime DateTimeValue
        {
            get { return _time; }
        }

        public bool UseJulianDate
        {
            get { return _jpTime; }
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.UTC_TIME_POLL);

            Time time = new Time(_time);
            AddTime(time);

            if (_jpTime)
            {
                AddUInt16MSBFirst(Time.GetJPDate(_time));
            }

            return _buf.ToArray();
        }

        #endregion

        #region Output

        public override string ToString()
        {
            Time newTime = new Time(_time);

            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("  New Time: ");
            sb.Append(newTime.ToString());
            sb.Append("  JP: ");
            sb.Append(_time.ToString());

            return sb.ToString();
        }

        #endregion
    }


    internal class HeaderOnlyResponse : MedinaMessageResponse
    {
        public HeaderOnlyResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "UTC time transmission response";
            _messageIdent = "52";
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            EncodeMessageStart(MedinaMessageFirstChar.UTC_TIME_RESPONSE);

            return _buf.ToArray();
        }

        #endregion

    }
}
