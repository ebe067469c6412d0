using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// This message sent via a UDP commmunication channel is a block of data to be transmittted to a remote
    /// outstation.
    /// </summary>

    public class MedMesFileWriteBlockPoll : MedinaMessagePoll
    {
        
        #region constructors

        /// <summary>
        /// Constructor takes 5 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="sequenceNumber">file block sequence number (first block is 1)</param>
        /// <param name="data">data block to be written to the file on the remote outstation</param>

        public MedMesFileWriteBlockPoll(
            int groupAddress,
            int outstationNumber,
            bool isAlternate,
            byte sequenceNumber,
            byte[] data)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Write Block";
            _messageIdent = "mesg_file_write_poll";

            _sequenceNumber = sequenceNumber;
            _data = data;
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
            _buf.Add(Convert.ToByte(MessFileWriteBlockPoll));
            _buf.Add((byte)(_sequenceNumber + 64));

            AddByteArray(_data);

            return _buf.ToArray();
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());

            str.Append("\n   data: " + _sequenceNumber + "  " + _data.Length + " bytes");

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// File block sequence number
        /// </summary>

        private byte _sequenceNumber;

        /// <summary>
        /// Data block to be written to the file on the remote outstation
        /// </summary>

        private byte[] _data;

        #endregion private fields

    } // class

} // namespace
