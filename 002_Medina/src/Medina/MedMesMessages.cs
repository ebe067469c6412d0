using System;
using System.Linq;
using Support;

namespace Medina
{
    public class MedMesOSIdentificationPoll : MedinaMessagePoll
    {
        public MedMesOSIdentificationPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "OS identification poll";
            _messageIdent = "94";
        }

        #region Encode() and supporting functions

        public override Byte [] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.OS_ID_POLL);

            // Note that there is no function bytes for an OS ID poll

            return _buf.ToArray();
        }

        #endregion

        #region Output

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }


    public class MedMesOSIdentificationResponse : MedinaMessageResponse
    {
        public MedMesOSIdentificationResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "OS identification response";
            _messageIdent = "94";
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.OS_ID_RESPONSE);

            // Note that there is no function bytes for an OS ID response

            return _buf.ToArray();
        }

        #endregion
    }

    public class MedMesOSIdentification : MedinaMessage
    {
        public MedMesOSIdentification(int groupAddress, int outstationNumber)
            : base(groupAddress, outstationNumber, MessageDirection.Response)
        {
            _messageName = "OS identification";
            _messageIdent = "94";
        }

        public MedMesOSIdentification(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet, MessageDirection.Response)
        {
            _messageName = "OS identification";
            _messageIdent = "94";
        }

        public override byte[] Encode()
        {
            Byte[] buf = new Byte[5];

            buf[0] = Convert.ToByte(_groupAddress);
            buf[1] = Convert.ToByte(_outstationNumber);
            buf[2] = Convert.ToByte(MedinaMessageFirstChar.OS_ID);

            return buf;
        }


        protected override void EncodeMessageStart(char messageFirstCharacter)
        {
            throw new NotImplementedException("Cannot use MedMesOSIdentification.EncodeMessageStart");
        }


        protected override void EncodeMessageStart(byte messageFirstCharacter)
        {
            throw new NotImplementedException("Cannot use MedMesOSIdentification.EncodeMessageStart");
        }
    }
}
