using System.Linq;
using Medina;

namespace Support
{
	/// <summary>
	/// A poll that holds nothing but the standard message base.
	/// </summary>
	internal class BasicPoll : MedinaMessagePoll
	{
		public BasicPoll(int groupAddress, int outstationNumber, bool isAlternate)
			: base(groupAddress, outstationNumber, isAlternate)
		{
			_messageName = StringResources.ReadString(30221);
			_messageIdent = StringResources.ReadString(30272);
		}//constructor

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6496));

			return _buf.ToArray<byte>();
		}//Encode method
	}//class BasicPoll
}//namespace Support
