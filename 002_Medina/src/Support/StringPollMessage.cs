using System;
using System.Linq;
using System.Text;
using Medina;

namespace Support
{
    /// <summary>
    /// A poll message that carries a text string.
    /// </summary>
    internal class StringPollMessage : MedinaMessagePoll
    {
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringPollMessage"/> message class.
        /// </summary>
        /// <param name="groupAddress">The message group address.</param>
        /// <param name="outstationNumber">The message outstation number.</param>
        /// <param name="isAlternate">The message alternate flag status.</param>
        /// <param name="text">The text carried by the message.</param>
        public StringPollMessage(int groupAddress, int outstationNumber, bool isAlternate, string text)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = StringResources.ReadString(28681);
            _messageIdent = @"F038";
            _text = text;
        }

        /// <summary>
        /// Encodes the message as an array of bytes.
        /// </summary>
        /// <returns>Byte array with the encoded bytes of the message.</returns>
        public override byte[] Encode()
        {
            EncodeMessageStart((char)ConstantResources.ReadInt32(6208));
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6212)));
            _buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6216)));
            AddString(_text, ConstantResources.ReadInt32(6220) != 0);
            return _buf.ToArray();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.ToString());
            builder.Append(StringResources.ReadString(28629) + _text + StringResources.ReadString(28678));
            return builder.ToString();
        }
    }
}
