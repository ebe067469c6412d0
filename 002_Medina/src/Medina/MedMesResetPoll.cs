using System;
using System.Linq;

namespace Medina
{
    public class MedMesResetPoll : MedinaMessagePoll
    {
        public MedMesResetPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Reset poll";
            _messageIdent = "47";
        }

        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.RESET_POLL);

            // Add function code
            _buf.Add(Convert.ToByte('1'));

            return _buf.ToArray();
        }

        #endregion
    }
}
