using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// Response to MedMesFileReadPoll
    /// </summary>

    public class MedMesFileReadResponse : MedinaMessageResponse
    {
        #region constructors

        /// <summary>
        /// Constructor takes 6 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="osErrBitSet">outstation error indications</param>
        /// <param name="blockSize">maximum block size for file read via UDP</param>
        /// <param name="fileLength">file length in bytes</param>

        public MedMesFileReadResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, UInt16 blockSize, UInt32 fileLength)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File Read";
            _messageIdent = "mesg_file_read_resp";

            _blockSize = blockSize;
            _fileLength = fileLength;
        }

        #endregion constructors

        #region properties

        public UInt16 BlockSize
        {
            get
            {
                return _blockSize;
            }
        }

        public UInt32 FileLength
        {
            get { return _fileLength; }
        }

        #endregion properties
 
       #region public methods

        /// <summary>
        /// Encode this message into a byte array ready to send to a Medina outstation.
        /// </summary>
        /// <returns>the encoded message</returns>

        public override byte[] Encode()
        {
            EncodeMessageStart(TlnResp);
            _buf.Add(Convert.ToByte(MessFileReadPoll));

            AddUInt16(_blockSize);
            AddUInt32(_fileLength);

            return _buf.ToArray();
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   FileLength: " + _fileLength + " bytes");
            str.Append("\n   BlockSize: " + _blockSize + " bytes");

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property BlockSize
        /// </summary>

        private UInt16 _blockSize;

        /// <summary>
        /// Local storage for property FileLength
        /// </summary>

        private UInt32 _fileLength;

        #endregion private fields

    } // class

} // namespace
