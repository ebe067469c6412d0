using System;
using System.Linq;
using System.Text;

namespace Medina
{
    public class MedMesFileReadBlockResponse : MedinaMessageResponse
    {

        #region constructors

        /// <summary>
        /// Constructor takes 5 parameters
        /// </summary>
        /// <param name="groupAddress">outstation group address</param>
        /// <param name="outstationNumber">outstation number</param>
        /// <param name="isAlternate">alternate endpoint (0 is primary)</param>
        /// <param name="osErrBitSet">outstation error indications</param>
        /// <param name="data">file data block read from the remote outstation</param>

        public MedMesFileReadBlockResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, byte[] data)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "File Read Block";
            _messageIdent = "mesg_file_read_poll";

            _data = data;
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// The file data just read
        /// </summary>

        public byte[] Data
        {
            get
            {
                return _data;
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
            _buf.Add(Convert.ToByte(MessFileReadBlockResponse));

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
            str.Append("\n   data: " + _data.Length + " bytes");

            return str.ToString();
        }

        #endregion public methods

        #region private fields

        /// <summary>
        /// Local storage for property Data
        /// </summary>

        private byte[] _data;

        #endregion private fields

    } // class

} // namespace
