/*
 * Builds a read-analogue poll in one of four modes, where the mode byte decides the payload. The
 * shopping-list constructor selects a range mode. Encode then sends only the first range's first
 * and last index. The byte-array constructor selects a list mode, and Encode copies the caller's
 * bytes unchanged. The encoded frame is the start, a header byte, the mode byte, then that
 * payload.
 */
using System;
using System.Text;
using System.Linq;

namespace Medina
{
    public class MedMesBigCVsReadAnalogueInputsPoll : MedinaMessagePoll 
    {
		private ShoppingList m_ShoppingList;
		private byte m_Mode;
		private byte[] m_points;
        public MedMesBigCVsReadAnalogueInputsPoll(int groupAddress, int outstationNumber, bool isAlternate, 
												  bool isFloatingPoint, ShoppingList shoppingList)
        : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "ReadAnalogueInputs";
            _messageIdent = "";

			m_ShoppingList = shoppingList;
			// 0x08 and 0x0A select the point list form, 0x09 and 0x0B the range form (integer,
			// float). Encode and ToString branch on this byte.
			m_Mode = (byte)(isFloatingPoint ? 0x0B : 0x09);

            // Only the first range's type is checked.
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

		}

         /// <summary>
         /// No checks are made on requestedPoints, and ShoppingList stays null for polls built this
         /// way.
         /// </summary>
         public MedMesBigCVsReadAnalogueInputsPoll(int groupAddress, int outstationNumber, bool isAlternate, 
                                                  bool selectiveAccess, byte[] requestedPoints)
        : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "ReadAnalogueInputs";
            _messageIdent = "";

			m_Mode = (byte)(selectiveAccess ? 0x0A : 0x08);

			m_points = requestedPoints;
		}
		public ShoppingList ShoppingList { get { return m_ShoppingList; } }
		public byte[] Points { get { return m_points; } }
		public byte Mode { get { return m_Mode; } }

        public override byte[] Encode()
        {
            // Encode the message 
            EncodeMessageStart(MessageConstants.AnalogueValuePointType);

			// The header constant is written as one byte ahead of the mode byte.
			_buf.Add(Convert.ToByte(MessageConstants.HeaderBytes));

			switch (m_Mode)
			{
				case 0x08 :
				case 0x0A :
					_buf.Add(m_Mode);
					foreach (byte p in m_points )
					{
						_buf.Add(p);
					}
					break;
				case 0x09 :
				case 0x0B :
					_buf.Add(m_Mode);
					// Any further ranges are left out. A first range of 2..7 sends 2 then 7, each
					// index cast to a single byte.
					_buf.Add((byte)m_ShoppingList.PointRanges[0].FirstIndex);
					_buf.Add((byte)m_ShoppingList.PointRanges[0].LastIndex);
					break;
			}
				
            return _buf.ToArray();
        }
        /// <summary>
        /// Only modes 0x08 and 0x09 add detail. Modes 0x0A and 0x0B show just the base text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();
            bld.Append(base.ToString());
			switch (m_Mode)
			{
				case 0x08 :
					bld.Append("Points: list");
					break;
				case 0x09 :
					bld.Append("ShoppingList: " + m_ShoppingList.ToString());
					break;
			}
            return bld.ToString();
        }
    }
}
