using System;
using System.Text;

namespace Medina
{
    public class MedMesDecodeError : MedinaMessage
    {

        private byte[] _errorContents;
        private string _extraInfo;

        public MedMesDecodeError(byte[] data)
            : base(-1, -1)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = null;
        }

        public MedMesDecodeError(byte[] data, string extraInfo)
            : base(-1, -1)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = extraInfo;
        }

        public MedMesDecodeError(int groupAddress, int outstationNumber, byte[] data)
            : base(groupAddress, outstationNumber)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = null;
        }

        public MedMesDecodeError(int groupAddress, int outstationNumber, byte[] data, string extraInfo)
            : base(groupAddress, outstationNumber)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = extraInfo;
        }

        public MedMesDecodeError(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, byte[] data)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = null;
        }

        public MedMesDecodeError(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, byte[] data, string extraInfo)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Message decoding error";
            _messageIdent = "";

            _errorContents = data;
            _extraInfo = extraInfo;
        }

        public override byte[] Encode()
        {
            throw new NotImplementedException("You can't encode an error message");
        }

        protected override void EncodeMessageStart(char messageFirstCharacter)
        {
            throw new NotImplementedException("You can't encode the start of an error message");
        }

        protected override void EncodeMessageStart(byte messageFirstCharacter)
        {
            throw new NotImplementedException("You can't encode the start of an error message");
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(base.ToString()  + "\n");

            if (_groupAddress < 0)
            {
                builder.AppendLine("Group Address unknown");
            }
            else
            {
                builder.Append("Group Address  ");
                if (_isAlternate)
                    builder.Append("alternate   ");
                else
                    builder.Append("main        ");
                builder.Append("Outstation  " + _groupAddress + "-" + _outstationNumber + "\n" + _extraInfo + "\n" + Environment.NewLine);
            }

            builder.Append(MedinaMessage.GetBytesAsHexString(_errorContents));

            return builder.ToString();
        }
    }
}
