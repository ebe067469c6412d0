using System;
using System.Linq;
using System.Text;
using Support;
namespace Medina
{
	/// <summary>
	/// Poll to request the status of pulseCounter points from an outstation.
	/// </summary>
	public class MedMesCVsReadPulseCounterInputsPoll : MedinaMessagePoll
	{
		#region Variables
		private ShoppingList _shoppingList;	// What digitals to request.
		private bool _derived;			// Identifies if these are normal pulseCounters or derived pulseCounters.
		#endregion

		#region Constructors
		/// <summary>
		/// Create an instance of the MedMesCVsReadPulseCounterInputsPoll class to get the counters.
		/// </summary>
		/// <param name="groupAddress">The group address to send the message to.</param>
		/// <param name="outstationNumber">The outstation address to ask for the digital values.</param>
		/// <param name="isAlternate">Determines if this is the primary or alternate poll.</param>
		/// <param name="shoppingList">The shopping list of what points should be polled.</param>
		/// <param name="derived">Identifies if this is a request for derived or non derived points.</param>
		public MedMesCVsReadPulseCounterInputsPoll(int groupAddress, int outstationNumber, bool isAlternate,
			ShoppingList shoppingList, bool derived)
			: base(groupAddress, outstationNumber, isAlternate)
		{
			// The name is set first because the validation messages below include it.
			_messageName = StringResources.ReadString(70850);
			_messageIdent = derived ? StringResources.ReadString(70920) : StringResources.ReadString(70917);

			_derived = derived;
			_shoppingList = shoppingList;

			// A null shopping list skips validation. Only a non-null list is checked for ranges
			// and point type.
			if (_shoppingList != null)
			{
				// Ensure the shopping list is not empty of ranges.
				if (_shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18779))
					throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(69784), StringResources.ReadString(69861));

				// Ensure the point ranges in the shopping list match the proper type for this message.
				if ((int)_shoppingList.PointRanges[ConstantResources.ReadInt32(18783)].PointType != ConstantResources.ReadInt32(18787))
					throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(70923) + _shoppingList.PointRanges[ConstantResources.ReadInt32(18811)].PointType, StringResources.ReadString(69861));
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Provides access to the shopping list, which is used to determine what digitals to read.
		/// </summary>
		public ShoppingList ShoppingList { get { return _shoppingList; } }
		#endregion

		#region Abstract Methods
		/// <summary>
		/// Encodes the message into a byte array that can be sent over the serial port.
		/// </summary>
		/// <returns>Byte array that has the encoded Medina protocol message.</returns>
		public override byte[] Encode()
		{
			if (_derived)
				base.EncodeMessageStart((char)ConstantResources.ReadInt32(18755));
			else
				base.EncodeMessageStart((char)ConstantResources.ReadInt32(18759));

			// Points of the other derived kind are excluded, matching the encoding loop below.
			int pointCount = ConstantResources.ReadInt32(18763);
			foreach (PointRange pr in _shoppingList.PointRanges)
				if (pr.Derived == _derived)
					pointCount += pr.LastIndex - pr.FirstIndex + ConstantResources.ReadInt32(18767);

			// The total is checked before any point index is written, so an oversized request
			// never adds index bytes.
			if (pointCount > ConstantResources.ReadInt32(18771))
				throw new InvalidOperationException(StringResources.ReadString(70694));

			// Each requested point is sent as a single byte holding its index. The cast keeps only
			// the low 8 bits, so indices must fit in a byte.
			foreach (PointRange pr in _shoppingList.PointRanges)
				if (pr.Derived == _derived)
					for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18775)) _buf.Add((byte)i);
			return _buf.ToArray();
		}
		#endregion

		#region Methods
		/// <summary>
		/// The shopping list is dereferenced here, so this needs a non-null list.
		/// </summary>
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append(base.ToString());
			strBuilder.Append(StringResources.ReadString(68697) + _shoppingList.ToString());
			return strBuilder.ToString();
		}
		#endregion
	}
}
