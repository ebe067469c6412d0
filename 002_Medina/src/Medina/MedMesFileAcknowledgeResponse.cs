using System;
using System.Linq;

namespace Medina
{
    public class MedMesFileAcknowledgeResponse : MedinaMessageResponse
    {
        #region constructors

        /// <summary>
        /// Constructor takes 4 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="osErrBitSet">outstation error indications</param>

        public MedMesFileAcknowledgeResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File Acknowledge";
            _messageIdent = "mesg_file_write_poll";

        }

        #endregion constructors

        #region properties

        #endregion properties

        #region public methods

        /// <summary>
        /// Encode this message into a byte array ready to send to a Medina outstation.
        /// </summary>
        /// <returns>the encoded message</returns>

        public override byte[] Encode()
        {
            EncodeMessageStart(TlnResp);
            _buf.Add(Convert.ToByte(MessFileWritePoll));

            return _buf.ToArray();
        }

        #endregion public methods

    } // class

} // namespace
