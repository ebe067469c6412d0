using System;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// Write string to alphanumeric point command request
    /// </summary>
    public class MedMesStringWritePoll : MedinaMessagePoll
    {
        private int _pntNum;
        private string _string;

        /// <summary>
        /// Constructor for string write poll message
        /// </summary>
        /// <param name="groupAddress">The group number</param>
        /// <param name="outstationNumber">The outstation address</param>
        /// <param name="isAlternate">Whether alternate or normal</param>
        /// <param name="pntNum">The alpha-numeric point number to be written to</param>
        /// <param name="val">The new string value to write</param>
        public MedMesStringWritePoll(int groupAddress, int outstationNumber, bool isAlternate,
                                         int pntNum, string val)
            : base(groupAddress, outstationNumber, isAlternate)
        {

            _messageName = "Alphanumeric String Write";
            _messageIdent = "MEDSM7";

            if ((pntNum < 1) || (pntNum > 3))
            {
                throw new ArgumentOutOfRangeException(
                    "pntNum",
                    "Invalid string number " + pntNum + ". Must be in the range 1 to 3."
                );
            }

            this._pntNum = pntNum;

            if (val == null)
            {
                throw new ArgumentNullException("val");
            }
            else if (val.Length > 47)
            {
                throw new ArgumentOutOfRangeException(
                    "val",
                    "String value must be " + 47 + " characters or less. Length is " + val.Length + ". Value: '" + val + "'"
                );
            }

            this._string = val;
        }


        /// <summary>
        /// The alpha numeric number
        /// </summary>
        public int PointNumber
        {
            get { return _pntNum; }
        }


        /// <summary>
        /// The string to be sent to the alpha-numeric point
        /// </summary>
        public string StringValue
        {
            get { return _string; }
        }

        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('7');

            // app layer
            _buf.Add(Convert.ToByte('3'));
            _buf.Add(Convert.ToByte(_pntNum));

            // string
            // true is a magic number which makes the string 
            // parser not insert a null end byte as the outstation doesn't
            // accept it
            AddString(_string, true);
            return _buf.ToArray();
        }

        /// <summary>
        /// Convert message to a string
        /// </summary>
        /// <returns>String representation of message</returns>
        public override string ToString()  
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("Alpha Num Number: ");
            sb.Append(_pntNum.ToString());
            if (_string == null)
            {
                sb.Append(" Value: Invalid Value");
            }
            else
            {
                sb.Append(" Value: '" + _string + "'");
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Write string to alphanumeric point command response
    /// </summary>
    public class MedMesStringWriteResponse : MedinaMessageResponse
    {
        private int _pntNum;

        /// <summary>
        /// Constructor for string write reponse message
        /// </summary>
        /// <param name="groupAddress">The group number</param>
        /// <param name="outstationNumber">The outstation address</param>
        /// <param name="isAlternate">Whether alternate or normal</param>
        /// <param name="pntNum">The alpha-numeric point number to be written to</param>
        /// <param name="osErrBitSet">Whether the outstation error bit</param>
        public MedMesStringWriteResponse(int groupAddress, int outstationNumber, bool isAlternate,
                                         bool osErrBitSet, int pntNum)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {

            _messageName = "Alphanumeric String Write Response";
            _messageIdent = "MEDSM7";

            if ((pntNum < 1) || (pntNum > 3))
            {
                throw new ArgumentOutOfRangeException(
                    "pntNum",
                    "Invalid string number " + pntNum + ". Must be in the range 1 to 3."
                );
            }

            this._pntNum = pntNum;
        }


        /// <summary>
        /// The alpha numeric number
        /// </summary>
        public int PointNumber
        {
            get { return _pntNum; }
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart((char)('7' | MedinaMessage.InboundMask));

            // app layer
            _buf.Add(Convert.ToByte('Z'));

            return _buf.ToArray();
        }


        /// <summary>
        /// Convert message to a string
        /// </summary>
        /// <returns>String representation of message</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append("Alpha Num Number: ");
            sb.Append(_pntNum.ToString());
            return sb.ToString();
        }
    }


    /// <summary>
    /// Termination request message
    /// </summary>
    public class MedMesTerminationPoll : MedinaMessagePoll
    {
        /// <summary>
        /// Constructor for termination poll
        /// </summary>
        /// <param name="groupAddress">The group number</param>
        /// <param name="outstationNumber">The outstation address</param>
        /// <param name="isAlternate">Whether alternate or normal</param>
        public MedMesTerminationPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Remote Termination Request";
            _messageIdent = "MEDSM9";
        }

        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('9');
            return _buf.ToArray();
        }

        /// <summary>
        /// Convert message to a string
        /// </summary>
        /// <returns>String representation of message</returns>
        public override string ToString()  
        {
            return base.ToString();
        }
    }


    /// <summary>
    /// Termination response message
    /// </summary>
    public class MedMesTerminationResponse : MedinaMessageResponse
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupAddress">The group number</param>
        /// <param name="outstationNumber">The outstation address</param>
        /// <param name="isAlternate">Whether alternate or normal</param>
        /// <param name="osErrBitSet">Whether the outstation error bit</param>
        public MedMesTerminationResponse(int groupAddress, int outstationNumber, bool isAlternate,
                                         bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Remote Termination Confirm";
            _messageIdent = "MEDSM9";
        }

        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart((char)('9' | MedinaMessage.InboundMask));
            return _buf.ToArray();
        }

        /// <summary>
        /// Convert message to a string
        /// </summary>
        /// <returns>String representation of message</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
