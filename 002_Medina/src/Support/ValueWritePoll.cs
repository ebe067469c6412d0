using System;
using System.Linq;
using Medina;

namespace Support
{
	/// <summary>
	/// A poll that writes a single byte value.
	/// </summary>
	internal class ValueWritePoll : MedinaMessagePoll
	{
		private int _value;

		public ValueWritePoll(int groupAddress, int outstationNumber, bool isAlternate, int value)
			: base(groupAddress, outstationNumber, isAlternate)
		{
			_messageName = StringResources.ReadString(30221);
			_messageIdent = StringResources.ReadString(30272);
			_value = value;
		}//constructor

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6540));

			// Add the value
			_buf.Add(Convert.ToByte(_value));

			return _buf.ToArray<byte>();
		}//Encode method

		public override string ToString()
		{
			return base.ToString() + StringResources.ReadString(30437) + _value.ToString() + StringResources.ReadString(30490);
		}//ToString method
	}//class ValueWritePoll
}//namespace Support
