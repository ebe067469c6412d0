using System;
using System.Text;
using System.Linq;
using Support;

namespace Medina
{
	/// <summary>
	/// A Medina response to a pulse counter write is composed of an application layer string header, an ACP, an ASDU response header, a group address, and a point number.
	/// 
	/// For example:
	///		MESPulseCounterWriteResponse
	///			ACP PX -- BC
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
	///				0000001 - Service = 01 (Variable Data Response) -- 1
	///				82-2A -- 82-2A
	///			Group: 1 -- 1
	///			Point Number: 1 -- 1
	///	
	/// A pulse counter will respond with a message of this format when it receives a pulse counter write poll (write).
	/// </summary>
	public class MedMesPulseCounterWriteResponse : MedinaMessageResponse
	{
		private int _pntNum;

		/// <summary>
		/// Create a MedMesPulseCounterWriteResponse object with the specified group address, outstation number, point number, and all the other stuff that all
		/// response objects need.
		/// </summary>
		/// <param name="groupAddress">An integer between 0 and 247 (Medina 3.6 manual, section 7.4.7, page 65)</param>
		/// <param name="outstationNumber">An integer between 255 and 65535.</param>
		/// <param name="isAlternate">Whether the transaction needs to be alternated between calls.</param>
		/// <param name="osErrBitSet"></param>
		/// <param name="pntNum">Point number</param>
		public MedMesPulseCounterWriteResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, int pntNum)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			_messageName = "Message Echo";
			_messageIdent = "PX -- BC";

			// Check pntNum.  If out of bounds, throw.
			if (pntNum < ConstantResources.ReadInt32(6488) || pntNum > ConstantResources.ReadInt32(6492))
			{
				throw new ArgumentOutOfRangeException("pntNum", "Value ("+pntNum+") out of range ("+ConstantResources.ReadInt32(6488)+"-"+ConstantResources.ReadInt32(6492)+")");
			}

			_pntNum = pntNum;
		}//constructor

		/// <summary>
		/// PointNumber is an int field with getter only
		/// </summary>
		public int PointNumber
		{
			get
			{
				return _pntNum;
			}//getter
		}//PointNumber

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6484));

			// Add the points
			_buf.Add(Convert.ToByte(_pntNum));

			return _buf.ToArray<byte>();
		}//Encode method

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToString());

			sb.Append("Pulse Counter Point Number: ");
			sb.Append(_pntNum.ToString());

			return sb.ToString();
		}//ToString method

		/// <summary>
		/// From a message encoded to a byte array, extract the point number
		/// </summary>
		/// <param name="buf">Byte array that holds the new resonse message</param>
		/// <param name="startIndex">The integer index in the <c>buf</c> byte array where the message starts.</param>
		/// <returns></returns>
		static public int GetPointNum(byte[] buf, int startIndex)
		{
			// This is very easy to decode.
			return Convert.ToInt32(buf[startIndex]);
		}//GetPointNum method
	}//class MedMesPulseCounterWriteResponse
}//namespace Medina
