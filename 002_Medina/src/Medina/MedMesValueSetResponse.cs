using System;
using System.Linq;
using Support;

namespace Medina
{
	/// <summary>
	/// A Medina response to a value set is composed of an application layer string header, an ACP, an ASDU response header, a group address, and a point number.
	/// 
	/// For example:
	///		MESValueSetResponse
	///			ACP 1A -- FE
	///			ResponseHeaderFlags
	///				0 - Response -- 0
	///				0 - No roll over message is stored -- 0
	///				0 - No poll deactivated -- 0
	///				0 - No event polls are requested -- 0
	///				0 - Reset, all messages are canceled -- 0
	///				001 - 1st segment -- 1
	///				001 - Start message -- 1
	///				1 - No more messages -- 1
	///			ASDU Response Header
	///				0 - No more extension modifier bits -- 0
	///				0000 - Priority = 0 (Lowest) -- 0
	///				0 - Test Request = 0 -- 0
	///				0000111 - Service = 7 (Control) -- 7
	///				82-2A -- 82-2A
	///			Group: 1 -- 1
	/// </summary>
	public class MedMesValueSetResponse : MedinaMessageResponse
	{

		/// <summary>
		/// Create a MedMesValueSetResponse object with the specified group address, outstation number, and all the other stuff that all
		/// response objects need.
		/// </summary>
		/// <param name="groupAddress">An integer between 0 and 247 (Medina 3.6 manual, section 7.4.7, page 65)</param>
		/// <param name="outstationNumber">An integer between 255 and 65535.</param>
		/// <param name="isAlternate">Whether the transaction needs to be alternated between calls.</param>
		/// <param name="osErrBitSet"></param>
		public MedMesValueSetResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			_messageName = "Value Set Response";
			_messageIdent = "FE-7";
		}//constructor


		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6632));

			// Add the acp
			_buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6636)));

			return _buf.ToArray<byte>();
		}//Encode method
	}//class MedMesValueSetResponse
}//namespace Medina
