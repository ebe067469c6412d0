using System;
using System.Linq;
using System.Text;
using Support;
namespace Medina
{
	/// <summary>
	/// Response to a success response to a MedMesCVsReadPulseCounterInputsPoll request.
	/// </summary>
	public class MedMesCVsReadPulseCounterInputsResponse : MedinaMessageResponse
	{
		#region Variables
		private ShoppingList _shoppingList;
		private PulseCounterPoint[] _pulseCounters;	// Array of pulsecounters read for the response.
		private bool _derived;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a MedMesCVsReadPulseCounterInputsResponse message.
		/// </summary>
		/// <param name="groupAddress">Group address to send to.</param>
		/// <param name="outstationNumber">Outstation number on the group address to send to.</param>
		/// <param name="isAlternate">Indicates if this is an alternate poll, not the primary.</param>
		/// <param name="osErrBitSet">Indicates if the outstation set the error bit on the message.</param>
		/// <param name="shoppingList">The shopping list used to create this response.</param>
		/// <param name="counters">The ordered array of pulsecounters that were read.</param>
		/// <param name="derived">Indicates if the binaries field is a normal or derived list.</param>
		/// <exception cref="System.ArgumentException">
		/// The shopping list must not be empty of any point ranges.<br/>
		/// The shopping list's point type must match the type of message type being built.
		/// </exception>
		public MedMesCVsReadPulseCounterInputsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet,
			ShoppingList shoppingList, PulseCounterPoint[] counters, bool derived)
			: base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			// The name is set first because the validation messages below include it.
			_messageName = StringResources.ReadString(71902);
			// These are the same identifiers the poll uses, so a response matches its poll by
			// derived kind.
			_messageIdent = derived ? StringResources.ReadString(70920) : StringResources.ReadString(70917);

			_derived = derived;
			_shoppingList = shoppingList;

			// Ensure the shopping list is not empty of ranges.
			if (_shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18899))
				throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(71977), StringResources.ReadString(69861));

			// Ensure the point ranges in the shopping list match the proper type for this message.
			if ((int)_shoppingList.PointRanges[ConstantResources.ReadInt32(18903)].PointType != ConstantResources.ReadInt32(18907))
				throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(70923) + _shoppingList.PointRanges[ConstantResources.ReadInt32(18931)].PointType, StringResources.ReadString(69861));

			// The array is stored as given and is not checked against the shopping list.
			_pulseCounters = counters;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Provides access to the shopping list, which is used to determine what pulseCounter were read.
		/// </summary>
		public ShoppingList ShoppingList { get { return _shoppingList; } }

		/// <summary>
		/// Provides access to the pulseCounter array returned in the response.
		/// </summary>
		public PulseCounterPoint[] PulseCounters { get { return _pulseCounters; } }

		/// <summary>
		/// Gets if this message represents the normal or derived points.
		/// </summary>
		public bool Derived { get { return _derived; } }
		#endregion

		#region Abstract Methods
		/// <summary>
		/// Encodes the message into a byte array that can be sent over the serial port.
		/// </summary>
		/// <returns>Byte array that has the encoded Medina protocol message.</returns>
		public override byte[] Encode()
		{
			if (_derived)
				EncodeMessageStart((char)ConstantResources.ReadInt32(18815));
			else
				EncodeMessageStart((char)ConstantResources.ReadInt32(18819));

			// Only ranges of this message's derived kind are counted, and the total must stay
			// within the limit below.
			int pointCount = ConstantResources.ReadInt32(18823);
			foreach (PointRange pr in _shoppingList.PointRanges)
				if (pr.Derived == _derived)
					pointCount += pr.LastIndex - pr.FirstIndex + ConstantResources.ReadInt32(18827);

			if (pointCount > ConstantResources.ReadInt32(18831))
				throw new InvalidOperationException(StringResources.ReadString(70694));

			// Counters are taken from _pulseCounters by point number i, so the array must be
			// indexed by point number, not by response order.
			foreach (PointRange pr in _shoppingList.PointRanges)
				if (pr.Derived == _derived)
					for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18839))
						AddUInt16MSBFirst((ushort)((long)_pulseCounters[i].Value & ConstantResources.ReadInt32(18835)));

			return _buf.ToArray();
		}

		/// <summary>
		/// Decodes the pulse counter values for the ranges matching the derived flag from a
		/// received buffer, beginning at startIndex.
		/// </summary>
		public static DoubleLinkedListArray<PulseCounterPoint> GetCounters(ShoppingList shoppingList, Byte[] buf, int startIndex, bool derived)
		{
			// The count is checked before indexing the first range, so an empty list throws
			// ArgumentException rather than an index error.
			if (shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18843))
				throw new ArgumentException(StringResources.ReadString(71127), StringResources.ReadString(69861));

			if ((int)shoppingList.PointRanges[ConstantResources.ReadInt32(18847)].PointType != ConstantResources.ReadInt32(18851))
				throw new ArgumentException(StringResources.ReadString(71343) + shoppingList.PointRanges[ConstantResources.ReadInt32(18855)].PointType, StringResources.ReadString(69861));

			int totalPoints = ConstantResources.ReadInt32(18859);
			foreach (PointRange pr in shoppingList.PointRanges)
				if (pr.Derived == derived)
					totalPoints += pr.LastIndex - pr.FirstIndex + ConstantResources.ReadInt32(18863);
			
			// The total is checked before any decoding, so an oversized list fails before the
			// buffer is read.
			if (totalPoints > ConstantResources.ReadInt32(18867))
				throw new InvalidOperationException(StringResources.ReadString(71685));

			DoubleLinkedListArray<PulseCounterPoint> pulseCounters = new DoubleLinkedListArray<PulseCounterPoint>();
			int position = 0;

			foreach (PointRange pr in shoppingList.PointRanges)
				if (pr.Derived == derived)
					for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18887))
					{
						// Unlike the digital decode, each point keeps its own point number i as
						// its index.
						PulseCounterPoint point = new PulseCounterPoint(i,
							(derived ? 1 : 0) == ConstantResources.ReadInt32(18871), "", "", "", ConstantResources.ReadInt32(18875), (PointNature)ConstantResources.ReadInt32(18879));
						// Each counter is read big-endian, at an offset taken from its position
						// within the response.
						point.Value = MedinaMessage.GetUInt16BigEndian(buf, startIndex + position++ * ConstantResources.ReadInt32(18883));
						pulseCounters.Add(point);
					}
			return pulseCounters;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Lists the number of counters and then one line per point, with no point lines when the
		/// array is empty.
		/// </summary>
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append(base.ToString());
			strBuilder.Append(StringResources.ReadString(29480) + _pulseCounters.Length + StringResources.ReadString(71859));
			if (_pulseCounters.Length != 0)
			{
				strBuilder.AppendLine();
				foreach (PulseCounterPoint point in _pulseCounters)
					strBuilder.AppendLine(point.ToString());
			}

			return strBuilder.ToString();
		}
		#endregion
	}
}
