using System;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// This message has no data.
    /// </summary>

    public class MedMesFileClosePoll : MedinaMessagePoll
    {

        
        #region constructors

        /// <summary>
        /// Constructor takes 3 basic parameters.
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>

        public MedMesFileClosePoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Close";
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
            EncodeMessageStart(TlnPoll);
            _buf.Add(Convert.ToByte(MessFileClosePoll));

            return _buf.ToArray();
        }

        #endregion public methods

    } // class

} // namespace
