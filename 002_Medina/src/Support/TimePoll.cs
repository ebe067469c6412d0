/*
 * Builds a poll message that carries a timestamp. The constructor passes address, sequence and
 * repeat flag to the base poll and keeps the timestamp. Encode writes the message start, two fixed
 * bytes and the time as an unsigned 32-bit count.
 */
using System;
using System.Linq;
namespace Support
{
    internal class TimePoll : Medina.MedinaMessagePoll
    {
        private DateTime _timestamp;
        public TimePoll( System.Int32 address,
            System.Int32 sequence,
            System.Boolean isRepeat,
            DateTime timestamp )
            :base( address, sequence, isRepeat )
        {
            _messageName = StringResources.ReadString(77829);
            _messageIdent = StringResources.ReadString(77866);
            _timestamp = timestamp;
        }

        public DateTime Timestamp{ get{return _timestamp;} }

        public override System.Byte[] Encode()
        {
            // Bytes are appended to _buf in wire order, so the message start must come before the
            // fixed bytes and the time.
            EncodeMessageStart( (char)ConstantResources.ReadInt32(20091) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20095) ) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20099) ) );
            TimeSpan elapsed;
            elapsed = _timestamp - Medina.Time.MedinaBase;
            UInt32 encodedTime;
            // Integer division of the ticks since MedinaBase truncates toward zero. A timestamp
            // before MedinaBase, or one whose quotient is too large, does not fit in UInt32.
            encodedTime = ( System.UInt32 )( elapsed.Ticks / ConstantResources.ReadInt32(20103) );
            AddUInt32( encodedTime );
            return _buf.ToArray();
        }

        public override string ToString()
        {
            new Medina.Time( _timestamp );
            return base.ToString() + StringResources.ReadString(77784) + _timestamp.ToString( StringResources.ReadString(77702) );
        }

    }
}
