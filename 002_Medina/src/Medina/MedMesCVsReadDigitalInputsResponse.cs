using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Support;
namespace Medina
{
	/// <summary>
	/// Response to a success response to a MedMesCVsReadDigitalInputsPoll request.
	/// </summary>
	public class MedMesCVsReadDigitalInputsResponse : MedinaMessageResponse
	{
		#region Variables
		private ShoppingList _shoppingList;		// Shopping list used to create this response.
		private DigitalPoint[] _digitals;	// Ordered array of digitals read
		private bool _derived;				// Identifies if these are normal digitals or derived digitals.
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a MedMesCVsReadDigitalInputsResponse message.
		/// </summary>
		/// <param name="groupAddress">Group address to send to.</param>
		/// <param name="outstationNumber">Outstation number on the group address to send to.</param>
		/// <param name="isAlternate">Indicates if this is an alternate poll, not the primary.</param>
		/// <param name="osErrBitSet">Indicates if the outstation set the error bit on the message.</param>
		/// <param name="shoppingList">The shopping list used to create this response.</param>
		/// <param name="digitals">The ordered array of digitals that were read.</param>
		/// <param name="derived">Indicates if the binaries field is a normal or derived list.</param>
		/// <exception cref="System.ArgumentException">
		/// The shopping list must not be empty of any point ranges.<br/>
		/// The shopping list's point type must match the type of message type being built.
		/// </exception>
		public MedMesCVsReadDigitalInputsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, ShoppingList shoppingList, DigitalPoint[] digitals, bool derived) :
			base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
		{
			// The name is set before validation because both exception messages below include it.
			_messageName = StringResources.ReadString(70631);
			// The identifier depends on whether the derived or the normal point list is carried.
			_messageIdent = derived ? StringResources.ReadString(69740) : StringResources.ReadString(69737);

			// Only the first range is checked below, so later ranges are assumed to share its
			// point type.
			_shoppingList = shoppingList;
			_derived = derived;

			// Ensure the shopping list is not empty of ranges.
			if (_shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18719))
				throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(69784), StringResources.ReadString(69861));

			// Ensure the point ranges in the shopping list match the proper type for this message.
			if ((int)_shoppingList.PointRanges[ConstantResources.ReadInt32(18723)].PointType != ConstantResources.ReadInt32(18727))
				throw new ArgumentException(StringResources.ReadString(69743) + _messageName + StringResources.ReadString(69886) + _shoppingList.PointRanges[ConstantResources.ReadInt32(18751)].PointType, StringResources.ReadString(69861));

			// The array is stored as given and is not checked against the shopping list.
			_digitals = digitals;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Provides access to the shopping list, which is used to determine what digitals were read.
		/// </summary>
		public ShoppingList ShoppingList { get { return _shoppingList; } }

		/// <summary>
		/// Provides access to the digital array returned in the response.
		/// </summary>
		public DigitalPoint[] Digitals { get { return _digitals; } }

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
			// The derived and normal responses start with different message-type characters, so
			// Derived must match the poll being answered.
			if (_derived)
				EncodeMessageStart((char)ConstantResources.ReadInt32(18591));
			else
				EncodeMessageStart((char)ConstantResources.ReadInt32(18595));

			// These are the distinct packet start offsets for every requested point of this kind.
			// Each packet becomes one 16-bit word.
			List<int> packets = new List<int>(ConstantResources.ReadInt32(18599));
			// Ranges whose Derived flag differs from this message's are skipped, so one shopping
			// list can drive both a derived and a normal response.
			foreach (PointRange pr in _shoppingList.PointRanges)
				if (pr.Derived == _derived)
					for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18611))
					{
						// Integer division makes every point in the same packet map to the same
						// start offset.
						int startIndex = (i / ConstantResources.ReadInt32(18603)) * ConstantResources.ReadInt32(18607);
						// Each packet is listed once, even when several ranges overlap it. Packets
						// go out in the order first met, not sorted.
						if (!packets.Contains(startIndex)) packets.Add(startIndex);
					}

			// Bits are filled from _digitals by absolute position (offset + index), so the array
			// must be indexed by point number.
			foreach (int offset in packets)
			{
				// Any bit with no matching entry in _digitals stays at the initial value.
				ushort temp = (ushort)ConstantResources.ReadInt32(18615);
				// Positions past the end of _digitals are skipped rather than throwing, so a short
				// array gives a partial word.
				for (ushort index = (ushort)ConstantResources.ReadInt32(18619); index < ConstantResources.ReadInt32(18639); index += (ushort)ConstantResources.ReadInt32(18635))
					if (_digitals.Length > offset + index)
						temp |= (ushort)(_digitals[offset + index].Value ? ConstantResources.ReadInt32(18627) << (index & ConstantResources.ReadInt32(18631)) : ConstantResources.ReadInt32(18623));
				AddUInt16(temp);
			}

			return _buf.ToArray();
		}

		/// <summary>
		/// Decodes the digital states for every range in the shopping list from a received buffer,
		/// beginning at startIndex.
		/// </summary>
		public static DoubleLinkedListArray<DigitalPoint> GetDigitals(ShoppingList shoppingList, Byte[] buf, int startIndex, bool derived)
		{
			// The count is checked before indexing the first range, so an empty list throws
			// ArgumentException rather than an index error.
			if (shoppingList.PointRanges.Count < ConstantResources.ReadInt32(18643))
				throw new ArgumentException(StringResources.ReadString(70078), StringResources.ReadString(69861));

			if ((int)shoppingList.PointRanges[ConstantResources.ReadInt32(18647)].PointType != ConstantResources.ReadInt32(18651))
				throw new ArgumentException(StringResources.ReadString(70282) + shoppingList.PointRanges[ConstantResources.ReadInt32(18655)].PointType, StringResources.ReadString(69861));

			DoubleLinkedListArray<DigitalPoint> digitals = new DoubleLinkedListArray<DigitalPoint>();

			// Points are numbered in the order they are read, across all ranges, not by their
			// point number i.
			int packetNum, unsortedIndex = ConstantResources.ReadInt32(18659);
			foreach (PointRange pr in shoppingList.PointRanges)
			{
				if (pr.Derived != derived) continue;
				for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(18707))
				{
					// Points in the same packet read the same 16-bit word, and the bit within it
					// is chosen from i.
					packetNum = (i / ConstantResources.ReadInt32(18663)) * ConstantResources.ReadInt32(18667);
					// The word is read little-endian, and the buffer must hold every packet the
					// ranges reach.
					ushort packet = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + packetNum);
					int pointIndex = unsortedIndex;
					unsortedIndex += ConstantResources.ReadInt32(18671);
					DigitalPoint point = new DigitalPoint(pointIndex, (derived ? 1 : 0) == ConstantResources.ReadInt32(18675), "", "", "", ConstantResources.ReadInt32(18679), (PointNature)ConstantResources.ReadInt32(18683), (PointDirection)ConstantResources.ReadInt32(18687));
					point.Value = ((uint)(packet & (ConstantResources.ReadInt32(18691) << (i % ConstantResources.ReadInt32(18695) & ConstantResources.ReadInt32(18699)))) > (uint)ConstantResources.ReadInt32(18703));
					digitals.Add(point);
				}
			}
			return digitals;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Lists the number of digitals and then one line per point, with no point lines when the
		/// array is empty.
		/// </summary>
		public override string ToString()
		{
			StringBuilder strBuilder = new StringBuilder();
			strBuilder.Append(base.ToString());
			strBuilder.Append(StringResources.ReadString(29480) + _digitals.Length + StringResources.ReadString(70600));
			if (_digitals.Length != 0)
			{
				strBuilder.AppendLine();
				foreach (DigitalPoint point in _digitals)
					strBuilder.AppendLine(point.ToString());
			}

			return strBuilder.ToString();
		}
		#endregion
	}
}
