using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// This message sent via a UDP commmunication channel is the directive to delete a file on a remote
    /// outstation.
    /// </summary>

    public class MedMesFileDeletePoll : MedinaMessagePoll
    {

        #region constructors

        /// <summary>
        /// Constructor takes 4 parameters.
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="remoteFileSpec">file name including path on outstation</param>
 
        public MedMesFileDeletePoll(
            int groupAddress,
            int outstationNumber,
            bool isAlternate,
            string remoteFileSpec)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "File Delete";
            _messageIdent = "mesg_file_delete_poll";

            _remoteFileSpec = remoteFileSpec;
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Remote file specification (path and name)
        /// </summary>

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
            _buf.Add(Convert.ToByte(MessFileDeletePoll));
            _buf.Add(Convert.ToByte(FileFtp));

            AddString(_remoteFileSpec, All16BitCount);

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

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property RemoteFileSpec
        /// </summary>

        private string _remoteFileSpec;

        #endregion private fields
   
   } // class

} // namespace
