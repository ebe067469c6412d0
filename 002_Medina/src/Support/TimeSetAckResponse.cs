/*
 * Response to a time set that carries no payload beyond the base response's address, sequence,
 * repeat and acknowledged values. The constructor takes its name and ident from string resources,
 * and Encode emits only the message start and two fixed bytes.
 */
using System;
using System.Linq;
namespace Support
{
    internal class TimeSetAckResponse : Medina.MedinaMessageResponse
    {

        public TimeSetAckResponse( System.Int32 address,
            System.Int32 sequence,
            System.Boolean isRepeat,
            System.Boolean isAcknowledged )
            :base( address, sequence, isRepeat, isAcknowledged )
        {
            _messageName = StringResources.ReadString(77588);
            _messageIdent = StringResources.ReadString(77866);
        }

        public override System.Byte[] Encode()
        {
            EncodeMessageStart( (char)ConstantResources.ReadInt32(20107) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20111) ) );
            _buf.Add( Convert.ToByte( (char)ConstantResources.ReadInt32(20115) ) );
            return _buf.ToArray();
        }

    }
}
