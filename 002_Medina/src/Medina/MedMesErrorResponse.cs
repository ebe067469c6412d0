using System.Linq;

namespace Medina
{
    public class MedMesErrorResponse : MedinaMessageResponse
    {


        public MedMesErrorResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Error response";
            _messageIdent = "ES==";
        }

        #region MedinaMessage Members

        public override byte[] Encode()
        {
            base.EncodeMessageStart('$');

            return _buf.ToArray();
        }

        #endregion
    }
}
