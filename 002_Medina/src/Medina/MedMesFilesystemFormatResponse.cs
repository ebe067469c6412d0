using System;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// A Medina message representing a Filesystem Format Response message.
    /// </summary>
    public class MedMesFilesystemFormatResponse : MedinaMessageResponse
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MedMesFilesystemFormatResponse"/> message class.
        /// </summary>
        /// <param name="groupAddress">The message group address.</param>
        /// <param name="outstationNumber">The message outstation number.</param>
        /// <param name="isAlternate">The message alternate flag status. Set true if the message is alternate.</param>
        /// <param name="osErrBitSet">The message outstation error bit status. Set true if an error exists in the outstation.</param>
        public MedMesFilesystemFormatResponse(int groupAddress, int outstationNumber,
            bool isAlternate, bool osErrBitSet) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = @"Medina-2 message class - Filesystem Format Response";
            _messageIdent = @"F038";
        }

        #endregion

        /// <summary>
        /// The filesystem is confirmed unless the outstation flagged an error in the reply.
        /// </summary>
        public bool Exists
        {
            get { return !_osErrBitSet; }
        }

        /// <summary>
        /// Encode the filesystem format response message into an array of bytes.
        /// </summary>
        /// <returns>Byte array with the encoded bytes of the message.</returns>
        public override byte[] Encode()
        {
            //Message start characters are added. 
            //These are the length, message id, data and checksum.
            EncodeMessageStart((char)02);
            //Instruction bytes are reserved for the future.
            _buf.Add(Convert.ToByte((char)0x00));
            _buf.Add(Convert.ToByte((char)0x00));
            return _buf.ToArray();
        }
    }
}
