using System;
using System.Linq;
using Medina;

namespace Support
{
	/// <summary>
	/// A response that carries a raw value together with its scaled form.
	/// </summary>
	internal class ScaledValueResponse : MedinaMessageResponse
	{
		private int _rawValue;
		private const float ScaleFactor = 75f;
		private float _scaledValue;

		public ScaledValueResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, int value)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			_messageName = StringResources.ReadString(30378);
			_messageIdent = StringResources.ReadString(30272);
			_rawValue = value;
			_scaledValue = Convert.ToSingle(value) / ConstantResources.ReadSingle(6536);
		}//constructor

		public int RawValue
		{
			get
			{
				return _rawValue;
			}//getter
		}//RawValue

		public float ScaledValue
		{
			get
			{
				return _scaledValue;
			}//getter
		}//ScaledValue

		public override byte[] Encode()
		{
			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6500));

			_buf.Add((byte)ConstantResources.ReadInt32(6504));

			return _buf.ToArray<byte>();
		}//Encode method

		public override string ToString()
		{
			return base.ToString() + StringResources.ReadString(30275) + _rawValue.ToString() + StringResources.ReadString(30326) + _scaledValue.ToString() + StringResources.ReadString(30343);
		}//ToString method
	}//class ScaledValueResponse
}//namespace Support
