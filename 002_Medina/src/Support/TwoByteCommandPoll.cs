using System;
using System.Linq;
using Medina;

namespace Support
{
    internal class TwoByteCommandPoll : MedinaMessagePoll
    {
        public TwoByteCommandPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = StringResources.ReadString(77623);
            _messageIdent = StringResources.ReadString(77662);
        }

        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            EncodeMessageStart((char)ConstantResources.ReadInt32(20063));

            // Add function code
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(20067)));
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(20071)));

            return _buf.ToArray();
        }

        #endregion
    }
}
