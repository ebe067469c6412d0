using System.Linq;
using Medina;

namespace Support
{
	/// <summary>
	/// A response that holds nothing but the standard message base.
	/// </summary>
	internal class AckResponse : MedinaMessageResponse
	{
		public AckResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			_messageName = StringResources.ReadString(30378);
			_messageIdent = StringResources.ReadString(30272);
		}//constructor

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6544));

			return _buf.ToArray<byte>();
		}//Encode method
	}//class AckResponse
}//namespace Support
