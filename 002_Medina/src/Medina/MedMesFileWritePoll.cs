using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// This message sent via a UDP commmunication channel is the directive to transmit a file on a remote
    /// outstation.
    /// </summary>

    public class MedMesFileWritePoll : MedinaMessagePoll
    {

        #region constructors

        /// <summary>
        /// Constructor takes 7 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="remoteFileSpec">remote file name (including path)</param>
        /// <param name="fileLength">length of the file in bytes</param>
        /// <param name="blockSize">number of bytes included in each write block message</param>
        /// <param name="fileId">file ID</param>

        public MedMesFileWritePoll(
            int groupAddress,
            int outstationNumber,
            bool isAlternate,
            string remoteFileSpec,
            UInt32 fileLength,
            UInt16 blockSize,
            UInt32 fileId)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Write";
            _messageIdent = "mesg_file_write_poll";

            _remoteFileSpec = remoteFileSpec;
            _fileLength = fileLength;
            _blockSize = blockSize;
            _fileId = fileId;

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
            _buf.Add(Convert.ToByte(MessFileWritePoll));
            _buf.Add(Convert.ToByte(FileFtp));

            AddUInt16(_blockSize);
            AddString(_remoteFileSpec, All16BitCount);
            AddUInt32(_fileLength);
            AddUInt32(_fileLength);
            AddUInt32(_fileId);

            return _buf.ToArray();
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   filename: " + _remoteFileSpec);
            str.Append("\n   file length: " + _fileLength);
            str.Append("\n   file id: " + _fileId);
            str.Append("\n   block size: " + _blockSize);

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Remote file name (including path)
        /// </summary>

        private string _remoteFileSpec;

        /// <summary>
        /// Length of the file in bytes
        /// </summary>

        private UInt32 _fileLength;

        /// <summary>
        /// Number of bytes included in each write block message
        /// </summary>

        private UInt16 _blockSize;

        /// <summary>
        /// File ID
        /// </summary>

        private UInt32 _fileId;

        #endregion private fields

    } // class

} // namespace
