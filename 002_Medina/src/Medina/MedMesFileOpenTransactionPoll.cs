using System;
using System.Linq;

namespace Medina
{
    public class MedMesFileOpenTransactionPoll : MedinaMessagePoll
    {

        public MedMesFileOpenTransactionPoll(int groupAddress, int outstationNumber, bool isAlternate) 
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Open Transaction - poll";
            _messageIdent = "FOT";
        }

        #region MedinaMessage Members

        public override byte[] Encode()
        {
            base.EncodeMessageStart('^');

            /*
             * Start file transaction
             */
            _buf.Add(Convert.ToByte('T'));
            _buf.Add(Convert.ToByte('T'));

            return _buf.ToArray();
        }

        #endregion
    }
}
