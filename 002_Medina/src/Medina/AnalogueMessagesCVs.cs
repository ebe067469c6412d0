/*
 * Builds and reads analogue-value messages for normal or derived values. The derived flag picks
 * the message ident and point-type constant, and filters the shopping list so that only ranges
 * whose Derived flag matches it are counted, encoded or parsed. The poll sends one byte per
 * requested index. The response sends an optional double-width marker followed by two value bytes
 * per point, and GetAnalogues turns such bytes back into points in shopping-list order. Each path
 * rejects an empty list, a first range that is not Analogue, and more than 255 matching points.
 */
using System;
using System.Text;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// Poll asking for the analogue values named by a shopping list; only ranges whose Derived flag
    /// matches this poll's are sent.
    /// </summary>
    public class MedMesCVsReadAnalogueInputsPoll : MedinaMessagePoll
    {
        ShoppingList m_ShoppingList;
		bool m_Derived;

        public MedMesCVsReadAnalogueInputsPoll(int groupAddress, int outstationNumber, bool isAlternate, ShoppingList shoppingList, bool derived)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "CVsReadAnalogueInputsPoll";
            // The same derived flag also picks the point-type constant in Encode, so ident and
            // point type always agree.
            _messageIdent = derived ? MessageConstants.Derived : MessageConstants.Normal;
			m_Derived = derived;

            m_ShoppingList = shoppingList;
            if (m_ShoppingList.PointRanges.Count < 1)
            {
                throw new ArgumentException("A " + _messageName +
                        " message must request at least one point", "shoppingList");
            }

            // Only the first range's type is checked here.
            if (m_ShoppingList.PointRanges[0].PointType !=
                        PointType.Analogue)
            {
                throw new ArgumentException("A " + _messageName +
                        " message must request points of type " +
                        PointType.Analogue.ToString() +
                        " not " + m_ShoppingList.PointRanges[0].PointType.ToString(), "shoppingList");
            }
        }

        public ShoppingList ShoppingList { get { return m_ShoppingList; } }
        public override byte[] Encode()
        {
            if (m_Derived)
            {
                EncodeMessageStart(MessageConstants.CalcValuePointType);
            }
            else
            {
                EncodeMessageStart(MessageConstants.AnalogueValuePointType);
            }

            // Sums the sizes of the inclusive matching ranges before any index is written, so an
            // oversize request throws with no partial payload. For example, ranges 3..5 and 10..10
            // give 3 + 1 = 4.
            int totalPoints = 0;
            foreach (PointRange r in m_ShoppingList.PointRanges)
            {
			    if (r.Derived == m_Derived)
			    { 
                     totalPoints += (r.LastIndex - r.FirstIndex) + 1;
				}
            }
            if (totalPoints > 255)
            {
                throw new InvalidOperationException("Cannot request more than 255 analogues");
            }

            foreach (PointRange r in m_ShoppingList.PointRanges)
            {
			    if (r.Derived == m_Derived)
			    {
                     // Each index is cast to a single byte.
                     for (int i = r.FirstIndex; i <= r.LastIndex; i += oneAnalogue)
                     {
                          _buf.Add((byte)i);
					 }
				}
            }
            return _buf.ToArray();
        }

        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();
            bld.Append(base.ToString());
            bld.Append("ShoppingList: " + m_ShoppingList.ToString());
            return bld.ToString();
        }
    }

    /// <summary>
    /// Response carrying analogue values for the matching ranges of a shopping list.
    /// </summary>
    public class MedMesCVsReadAnalogueInputsResponse : MedinaMessageResponse
    {
        ShoppingList m_ShoppingList;
		bool m_Derived;

        PointArray<AnaloguePoint> m_Analogues;
        AnaloguePointWidth m_AnalogueWidth;

        public MedMesCVsReadAnalogueInputsResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet, ShoppingList shoppingList, PointArray<AnaloguePoint> analogues, 
            AnaloguePointWidth analogueWidth, bool derived)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "CVsReadAnalogueInputsResponse";
            _messageIdent = derived ? MessageConstants.Derived : MessageConstants.Normal;
            m_Derived = derived;
            m_ShoppingList = shoppingList;

            if (m_ShoppingList.PointRanges.Count < 1)
            {
                throw new ArgumentException("A " + _messageName +
                        " message must contain at least one point", "shoppingList");
            }

            if (m_ShoppingList.PointRanges[0].PointType !=
                        PointType.Analogue)
            {
                throw new ArgumentException("A " + _messageName +
                        " message must request points of type " +
                        PointType.Analogue.ToString() +
                        " not " + m_ShoppingList.PointRanges[0].PointType.ToString(), "shoppingList");
            }

            // Analogues is indexed by point number in Encode, not by position, so it must hold an
            // entry at every index the matching ranges name.
            m_Analogues = analogues;
            m_AnalogueWidth = analogueWidth;
        }

        public ShoppingList ShoppingList { get { return m_ShoppingList; } }
        public PointArray<AnaloguePoint> Analogues { get { return m_Analogues; } }

        public bool Derived { get { return m_Derived; } }

        public override byte[] Encode()
        {
            if (m_Derived)
            {
                EncodeMessageStart(MessageConstants.CalcValuePointType);
            }
            else
            {
                EncodeMessageStart(MessageConstants.AnalogueValuePointType);
            }

            int totalPoints = 0;
            foreach (PointRange r in m_ShoppingList.PointRanges)
            {
			    if (r.Derived == m_Derived)
			    { 
                     totalPoints += (r.LastIndex - r.FirstIndex) + 1;
				}
            }
            if (totalPoints > 255)
            {
                throw new InvalidOperationException("Cannot request more than 255 analogues");
            }

            // The marker byte goes before the values, which lets GetAnalogues detect two-byte
            // width from an odd byte count.
            if (m_AnalogueWidth == AnaloguePointWidth.twoByte)
            {
                _buf.Add(MedinaMessage.doubleWidthAnalogues);
            }

            foreach (PointRange r in m_ShoppingList.PointRanges)
            {
			    if (r.Derived == m_Derived)
			    {
                     // Writes each point's value bytes in range order, looking each point up by
                     // its own index.
                     for (int i = r.FirstIndex; i <= r.LastIndex; i += 1)
                     {
                         AddByteArray(m_Analogues[i].ValueByteArray);
                     }
				}
            }

            return _buf.ToArray();
        }

        /// <summary>
        /// Parses received analogue bytes starting at startIndex, using the shopping list to
        /// recover the point numbers.
        /// </summary>
        public static DoubleLinkedListArray<AnaloguePoint> GetAnalogues(ShoppingList shoppingList, AnaloguePointWidth analogueWidth, byte[] buf, int startIndex, bool derived)
        {
            if (shoppingList.PointRanges.Count < 1)
            {
                throw new ArgumentException("There must be at least one point range", "shoppingList");
            }

            if (shoppingList.PointRanges[0].PointType !=
                        PointType.Analogue)
            {
                throw new ArgumentException("The point ranges must be of type " +
                        PointType.Analogue.ToString() +
                        " not " + shoppingList.PointRanges[0].PointType.ToString(), "shoppingList");
            }

            int totalAnalogues = 0;
            foreach (PointRange r in shoppingList.PointRanges)
            {
			    if (r.Derived == derived)
			    { 
                     totalAnalogues += (r.LastIndex - r.FirstIndex) + 1;
				}
            }
            if (totalAnalogues > 255)
            {
                throw new InvalidOperationException("Cannot request more than 255 analogues");
            }

            int ptr = startIndex;
            AnaloguePointWidth optionByte = AnaloguePointWidth.oneByte;
            // Every analogue takes two bytes, so an odd remainder can only come from a leading
            // double-width marker. For example, with startIndex 5 and a 14-byte buffer there are 9
            // bytes left: byte 5 must be the marker, ptr becomes 6, and the 8 bytes that remain
            // hold 4 analogues.
            if ((buf.Length - startIndex) % 2 == 1)
            {
                if (buf[startIndex] != doubleWidthAnalogues)
                {
                    throw new InvalidOperationException("Number of analogue bytes is odd, but did not find double width indicator byte");
                }
                ptr = startIndex + 1;
                optionByte = AnaloguePointWidth.twoByte;
            }

            // The remaining bytes must match the matching point count exactly; extra or missing
            // bytes throw.
            if (buf.Length - ptr != 2 * totalAnalogues)
            {
                throw new ArgumentException("The buf is the wrong size");
            }

            // An undefined expected width accepts whichever width was found. Any other value must
            // match the detected width.
            if (analogueWidth != AnaloguePointWidth.undefined)
            {
                if (optionByte != analogueWidth)
                {
                    StringBuilder bld = new StringBuilder();
                    bld.Append("Was expecting to find a different analogue width, found ");
                    if (optionByte == AnaloguePointWidth.twoByte)
                    {
                        bld.Append("2 byte anaogues");
                    }
                    else
                    {
                        bld.Append("undefined");
                    }
                    throw new ArgumentException(bld.ToString());
                }
            }

            DoubleLinkedListArray<AnaloguePoint> analogues = new DoubleLinkedListArray<AnaloguePoint>();
            // ctr keeps counting across ranges, so values stay contiguous in the buffer. With
            // ranges 3..5 then 10..10, point 10 is read at ptr + 6.
            int ctr = 0;
			foreach (PointRange r in shoppingList.PointRanges)
			{
			    if (r.Derived == derived)
			    { 
                    for (int i = 0; i <= r.LastIndex - r.FirstIndex; i += oneAnalogue)
                    {
                        // The point number is the range start plus the offset, so ranges 3..5
                        // yield points 3, 4 and 5.
                        AnaloguePoint p = MedinaMessage.GetAnalogue(buf, ptr + ctr * 2, 
                                            r.FirstIndex + i, optionByte, derived);
                        ctr += 1;
                        analogues.Add(p);
                    }
                }
            }

            return analogues;
        }

        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();
            bld.Append(base.ToString());
            bld.Append("Analogues: " + m_Analogues.Length + "\t");

            // Each analogue goes on its own line after the count.
            if (m_Analogues.Length > 0)
            {
                bld.AppendLine();

                for (int i = 0; i < m_Analogues.Length; i += 1)
                {
                    bld.AppendLine(m_Analogues[i].ToString());
                }
            }

            return bld.ToString();
        }

    }
}
