using System;
using System.Linq;
using System.Text;

namespace Medina
{
    public class MedMesFileDeleteResponse : MedinaMessageResponse
    {

        #region constructors

        /// <summary>
        /// Constructor takes 5 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="osErrBitSet">outstation error indications</param>
        /// <param name="success">indication of successful file deletion</param>

        public MedMesFileDeleteResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, bool success)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File Delete";
            _messageIdent = "mesg_file_delete_poll";
            _success = success;
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Success of file deletion.
        /// </summary>

        public bool Success
        {
            get
            {
                return _success;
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
            EncodeMessageStart(TlnResp);
            _buf.Add(Convert.ToByte(MessFileDeletePoll));
            _buf.Add(Convert.ToByte(FileFtp));
            _buf.Add(Convert.ToByte(_success ? 0 : MessFileFileError));

            return _buf.ToArray();
        }

        public static bool CheckResponseDeleted(byte[] buf, int startIndex)
        {
            return (buf[startIndex] == 0);
        }

        /// <summary>
        /// Get a string representaion of this message
        /// </summary>

        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            str.Append(base.ToString());
            str.Append("\n   delete: ");

            if (!_success)
            {
                str.Append("FAIL");
            }
            else
            {
                str.Append("SUCCESS");
            }

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property Success
        /// </summary>

        private bool _success;

        #endregion private fields

    } // class

} // namespace
