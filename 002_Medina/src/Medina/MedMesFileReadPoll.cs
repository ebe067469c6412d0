using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// This message sent via a UDP commmunication channel is the directive to transmit the contents of a
    /// file from a remote outstation.
    /// </summary>

    public class MedMesFileReadPoll : MedinaMessagePoll
    {
        
        #region constructors

        /// <summary>
        /// Constructor takes 5 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="blockSize">max number of bytes included in each block via UDP</param>
        /// <param name="remoteFileSpec">file name on remote outstation path</param>

        public MedMesFileReadPoll(
            int groupAddress,
            int outstationNumber,
            bool isAlternate,
            UInt16 blockSize,
            string remoteFileSpec)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Read";
            _messageIdent = "mesg_file_read_poll";

            _blockSize = blockSize;
            _remoteFileSpec = remoteFileSpec;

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

        public string RemoteFileSpec
        {
            get
            {
                return _remoteFileSpec;
            }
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
            _buf.Add(Convert.ToByte(MessFileReadPoll));
            _buf.Add(Convert.ToByte(FileFtp));

            AddUInt16(_blockSize);
            AddString(_remoteFileSpec, All16BitCount);

            return _buf.ToArray();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property BlockSize
        /// </summary>

        private UInt16 _blockSize;

        /// <summary>
        /// Local storage for property RemoteFileSpec
        /// </summary>

        private string _remoteFileSpec;

        #endregion private fields

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   filename: " + _remoteFileSpec);
            str.Append("\n   blockSize: " + _blockSize + " bytes");

            return str.ToString();
        }

    } // class

} // namespace
