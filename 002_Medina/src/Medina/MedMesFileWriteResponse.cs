using System;
using System.Linq;
using System.Text;

namespace Medina
{
    public class MedMesFileWriteResponse : MedinaMessageResponse
    {
        #region constructors

        /// <summary>
        /// Constructor takes 6 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="osErrBitSet">outstation error indications</param>
        /// <param name="blockSize">maximum block size for file write via UDP</param>
        /// <param name="status">indication of permission to write</param>

        public MedMesFileWriteResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, ushort blockSize, FileStatus status)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File Write";
            _messageIdent = "mesg_file_write_resp";

            _blockSize = blockSize;
            _fileStatus = status;

        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Open port block size
        /// </summary>

        public UInt16 BlockSize
        {
            get
            {
                return _blockSize;
            }
        }

        /// <summary>
        /// File Status
        /// </summary>

        public FileStatus Status
        {
            get { return _fileStatus; }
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
            _buf.Add(Convert.ToByte(MessFileWritePoll));
            _buf.Add(Convert.ToByte(_fileStatus));

            AddUInt16(_blockSize);

            return _buf.ToArray();
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   BlockSize: " + _blockSize);
            str.Append("\n   status: " + _fileStatus);

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property BlockSize
        /// </summary>

        private UInt16 _blockSize;

        /// <summary>
        /// Local storage for property Status
        /// </summary>

        private FileStatus _fileStatus;

        #endregion private fields

    } // class

} // namespace
