using System;
using System.Linq;
using System.Text;

namespace Medina
{
    public class MedMesFileReadBlockPoll : MedinaMessagePoll
    {

        #region constructors

        /// <summary>
        /// Constructor takes 4 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="sequenceNumber">sequence of file data block (first block = 1)</param>

        public MedMesFileReadBlockPoll(int groupAddress, int outstationNumber, bool isAlternate, byte sequenceNumber)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Read Block";
            _messageIdent = "mesg_file_read_poll";

            _sequenceNumber = sequenceNumber;
        }

        #endregion constructors

        #region properties

        public byte SequenceNumber
        {
            get { return _sequenceNumber; }
        }

        #endregion properties

        #region public methods

        /// <summary>
        /// Encode this message into a byte array ready to send to a Medina outstation.
        /// </summary>
        /// <returns>the encoded message</returns>

        public override byte[] Encode()
        {
            EncodeMessageStart(TlnPoll);
            _buf.Add(Convert.ToByte(MessFileReadBlockPoll));
            _buf.Add((byte)(_sequenceNumber + 64));

            return _buf.ToArray();
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   block: " + _sequenceNumber);

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property SequenceNumber
        /// </summary>

        private byte _sequenceNumber;

        #endregion private fields

    } // class

} // namespace
