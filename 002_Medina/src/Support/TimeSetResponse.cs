/*
 * Response that returns a timestamp along with the base response's address, sequence, repeat and
 * acknowledged values. Encode writes the message start, two fixed bytes, then the time as a UInt32
 * count of intervals since Medina.Time.MedinaBase. This is the scheme TimePoll uses, but with its
 * own resource keys.
 */
using System;
using System.Linq;
namespace Support
{
    internal class TimeSetResponse : Medina.MedinaMessageResponse
    {
        private DateTime _timestamp;
        public TimeSetResponse( System.Int32 address,
            System.Int32 sequence,
            System.Boolean isRepeat,
            System.Boolean isAcknowledged,
            DateTime timestamp )
            :base( address, sequence, isRepeat, isAcknowledged )
        {
            _messageName = StringResources.ReadString(77737);
            _messageIdent = StringResources.ReadString(77662);
            _timestamp = timestamp;
        }
        public DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }

        }

        public override System.Byte[] Encode()
        {
            EncodeMessageStart( (char)ConstantResources.ReadInt32(20075) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20079) ) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20083) ) );
            TimeSpan elapsed;
            elapsed = _timestamp - Medina.Time.MedinaBase;
            UInt32 encodedTime;
            // The tick difference is divided by a divisor read from resources, truncated by
            // integer division, then cast to UInt32. A timestamp earlier than MedinaBase gives a
            // negative quotient that UInt32 cannot hold.
            encodedTime = ( System.UInt32 )( elapsed.Ticks / ConstantResources.ReadInt32(20087) );
            AddUInt32( encodedTime );
            return _buf.ToArray();
        }

        public override string ToString()
        {
            // Uses the same timestamp format resource as TimePoll.ToString, so both messages print
            // times alike.
            return base.ToString() + StringResources.ReadString(77669) + _timestamp.ToString( StringResources.ReadString(77702) );
        }

    }
}
