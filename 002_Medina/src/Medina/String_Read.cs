using System;
using System.Text;
using System.Linq;
using Support;

namespace Medina
{
	/// <summary>
	/// A Medina poll that reads a string value from the given point number.
	/// </summary>
	public class MedMesStringReadPoll : MedinaMessagePoll
	{
		private int _pntNum;

		/// <summary>
		/// Create a MedMesStringReadPoll object with the specified group address, outstation number and point number.
		/// </summary>
		/// <param name="groupAddress">An integer between 0 and 247 (Medina 3.6 manual, section 7.4.7, page 65)</param>
		/// <param name="outstationNumber">An integer between 255 and 65535.</param>
		/// <param name="isAlternate">Whether the transaction needs to be alternated between calls.</param>
		/// <param name="pntNum">Point number</param>
		public MedMesStringReadPoll(int groupAddress, int outstationNumber, bool isAlternate, int pntNum)
			: base(groupAddress, outstationNumber, isAlternate)
		{
			_messageName = StringResources.ReadString(30727);
			_messageIdent = StringResources.ReadString(30760);

			// Check pntNum.  If out of bounds, throw.
			if (pntNum < ConstantResources.ReadInt32(6648) || pntNum > ConstantResources.ReadInt32(6652))
			{
				throw new ArgumentOutOfRangeException(StringResources.ReadString(29956), StringResources.ReadString(29969) + pntNum + StringResources.ReadString(30070));
			}

			_pntNum = pntNum;
		}//constructor

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6640));

			// Add the acp
			_buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6644)));

			// Add the point
			_buf.Add(Convert.ToByte(_pntNum));

			return _buf.ToArray<byte>();
		}//Encode method

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToString());

			sb.Append(StringResources.ReadString(30644));
			sb.Append(_pntNum.ToString());

			return sb.ToString();
		}//ToString method
	}//class MedMesStringReadPoll

	/// <summary>
	/// A Medina response to a string read poll, carrying the point number and its string value.
	/// </summary>
	public class MedMesStringReadResponse : MedinaMessageResponse
	{
		private int _pntNum;
		private string _val;

		/// <summary>
		/// Create a MedMesStringReadResponse object with the specified group address, outstation number, point number, string value, and all the other stuff that all
		/// response objects need.
		/// </summary>
		/// <param name="groupAddress">An integer between 0 and 247 (Medina 3.6 manual, section 7.4.7, page 65)</param>
		/// <param name="outstationNumber">An integer between 255 and 65535.</param>
		/// <param name="isAlternate">Whether the transaction needs to be alternated between calls.</param>
		/// <param name="osErrBitSet"></param>
		/// <param name="pntNum">Point number</param>
		/// <param name="val">String value of the point</param>
		public MedMesStringReadResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, int pntNum, string val)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			_messageName = StringResources.ReadString(30875);
			_messageIdent = StringResources.ReadString(30760);

			// Check pntNum.  If out of bounds, throw.
			if (pntNum < ConstantResources.ReadInt32(6668) || pntNum > ConstantResources.ReadInt32(6672))
			{
				throw new ArgumentOutOfRangeException(StringResources.ReadString(29956), StringResources.ReadString(29969) + pntNum + StringResources.ReadString(30070));
			}

			_pntNum = pntNum;

			// Check val.  If missing or too long, throw.
			if (val == null)
			{
				throw new ArgumentNullException(StringResources.ReadString(30916));
			}

			if (val.Length > ConstantResources.ReadInt32(6676))
			{
				throw new ArgumentOutOfRangeException(StringResources.ReadString(30916),
					StringResources.ReadString(30923) + (byte)ConstantResources.ReadInt32(6692) + StringResources.ReadString(30984) + val.Length + StringResources.ReadString(31039) + val + StringResources.ReadString(28678));
			}

			_val = val;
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

		/// <summary>
		/// StringValue is a string field with getter only
		/// </summary>
		public string StringValue
		{
			get
			{
				return _val;
			}//getter
		}//StringValue

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6656));

			// Add the acp
			_buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6660)));

			// Add the point
			_buf.Add(Convert.ToByte(_pntNum));

			// Add the value
			AddString(_val, ConstantResources.ReadInt32(6664) != 0);

			return _buf.ToArray<byte>();
		}//Encode method

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToString());

			sb.Append(StringResources.ReadString(30765));
			sb.Append(_pntNum.ToString());

			if (_val == null)
			{
				sb.Append(StringResources.ReadString(30832));
			}
			else
			{
				sb.Append(StringResources.ReadString(29879) + _val + StringResources.ReadString(28678));
			}

			return sb.ToString();
		}//ToString method
	}//class MedMesStringReadResponse
}//namespace Medina
