using System;
using System.Linq;
using System.Text;

namespace Medina
{
    public class MedMesBigCVsReadAnalogueInputsResponse : MedinaMessageResponse
    {

        #region Static

        public static byte GetMode(byte[] buf, int startIndex)
        {
            return buf[startIndex + 1];
        }

        public static DoubleLinkedListArray<AnaloguePoint> GetAnalogues(ShoppingList shoppingList, byte[] buf, int startIndex, bool IsFloat)
        {
            DoubleLinkedListArray<AnaloguePoint> analogues = null;

            if (shoppingList.PointRanges.Count < 1)
            {
                throw new ArgumentException("Not enough point ranges in the shopping list.", MedinaMessage.FOR_EXCEPTION);
            }

            if (shoppingList.PointRanges[0].PointType != PointType.Input)
            {
                throw new ArgumentException("Can't measure pulses from " + shoppingList.PointRanges[0].PointType, MedinaMessage.FOR_EXCEPTION);
            }

            int NumberOfPointsInShoppingList = 2;
            foreach (PointRange pointRange in shoppingList.PointRanges)
            {
                NumberOfPointsInShoppingList += pointRange.LastIndex - pointRange.FirstIndex + 1;
            }

            if (NumberOfPointsInShoppingList > 255)
            {
                throw new InvalidOperationException("Can't read changed CTRs because there are more than 255 points.");
            }

            if (buf.Length - (startIndex + 2) != 4 * (shoppingList.PointRanges[shoppingList.PointRanges.Count - 1].LastIndex - shoppingList.PointRanges[0].FirstIndex + 1))
            {
                throw new ArgumentException("buf isn't long enough");
            }

            analogues = new DoubleLinkedListArray<AnaloguePoint>();

            int outstationIndex = 0;
            foreach (PointRange pointRange in shoppingList.PointRanges)
            {
                int itemIndex = 0;
                while (itemIndex <= pointRange.LastIndex - pointRange.FirstIndex)
                {
                    AnaloguePoint analogue;
                    if (IsFloat) {
                        analogue = GetFloatAnalogue(buf, startIndex + 2 + (outstationIndex + itemIndex) * 4, pointRange.FirstIndex + itemIndex);
                    } else {
                        analogue = GetBigAnalogue(buf, startIndex + 2 + (outstationIndex + itemIndex) * 4, pointRange.FirstIndex + itemIndex);
                    }
                    analogues.Add(analogue);
                    itemIndex += 1;
                }
                outstationIndex = pointRange.LastIndex;
            }

            return analogues;
        }

        public static DoubleLinkedListArray<AnaloguePoint> GetAnalogues(byte[] buf, int startIndex, Rtu rtu)
        {
            DoubleLinkedListArray<AnaloguePoint> analogues = new DoubleLinkedListArray<AnaloguePoint>();

            int index = startIndex + 3;
            byte[] requestedPoints = rtu.requestedPoints;

            for (int i = 0; i < requestedPoints.Length; i++)
            {
                byte requestedPoint = requestedPoints[i];

                AnaloguePoint analogue = new AnaloguePoint(requestedPoint, true, "A" + requestedPoint.ToString(), "A" + requestedPoint.ToString(), "A" + requestedPoint.ToString(),
                        AnaloguePointWidth._thirtyTwoBit, 0, PointNature.NA, PointDirection.Down);

                analogue.ValueBig =
                      (buf[index + 0] << 24)
                    + (buf[index + 1] << 16)
                    + (buf[index + 2] << 8)
                    +  buf[index + 3];

                analogues.Add(analogue);
                index += 4;
            }
            return analogues;
        }
        public static DoubleLinkedListArray<AnaloguePoint> GetAnaloguesFloat(byte[] buf, int startIndex, Rtu rtu)
        {
            DoubleLinkedListArray<AnaloguePoint> analogues = new DoubleLinkedListArray<AnaloguePoint>();

            int index = startIndex + 3;
            byte[] requestedPoints = rtu.requestedPoints;

            for (int i = 0; i < requestedPoints.Length; i++)
            {
                byte requestedPoint = requestedPoints[i];

                AnaloguePoint analogue = new AnaloguePoint(requestedPoint, true, "A" + requestedPoint.ToString(), "A" + requestedPoint.ToString(), "A" + requestedPoint.ToString(),
                        AnaloguePointWidth._thirtyTwoBit, 0, PointNature.NA, PointDirection.Down);

                byte[] bytes = new byte[4];
                bytes[0] = buf[index + 3];
                bytes[1] = buf[index + 2];
                bytes[2] = buf[index + 1];
                bytes[3] = buf[index + 0];
                analogue.ValueFloat = BitConverter.ToSingle(bytes, 0);

                analogues.Add(analogue);
                index += 4;
            }
            return analogues;
        }

        #endregion

        private ShoppingList _shoppingList;
        private AnaloguePoint[] _analogues;
        private byte _mode;

        public MedMesBigCVsReadAnalogueInputsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, ShoppingList shoppingList, AnaloguePoint[] analogues, bool IsFloat)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Big C-Vs - read analogue inputs response";
            _messageIdent = "BCVR";

            _mode = (byte)(IsFloat ? 3 : 1);

            _shoppingList = shoppingList;

            if (_shoppingList.PointRanges.Count < 1)
            {
                throw new ArgumentException("Message " + _messageName + ": not enough point ranges in the shopping list", MedinaMessage.FOR_EXCEPTION);
            }

            if (_shoppingList.PointRanges[0].PointType != PointType.Input)
            {
                throw new ArgumentException("Message " + _messageName + ": can't read " + _shoppingList.PointRanges[0].PointType, MedinaMessage.FOR_EXCEPTION);
            }

            _analogues = analogues;
        }

        public MedMesBigCVsReadAnalogueInputsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, AnaloguePoint[] analogues, bool IsFloat)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Big C-Vs - read analogue inputs response";
            _messageIdent = "BCVR";

            _mode = (byte)(IsFloat ? 3 : 1);

            _analogues = analogues;
        }

        public ShoppingList ShoppingList
        {
            get { return _shoppingList; }
        }

        public AnaloguePoint[] Analogues
        {
            get { return _analogues; }
        }

        public byte Mode
        {
            get { return _mode; }
        }

        #region MedinaMessage Members

        public override byte[] Encode()
        {
            base.EncodeMessageStart('I');

            _buf.Add(Convert.ToByte('I'));

            /*
             * Mode
             */
            _buf.Add(_mode);

            switch (_mode)
            {
                case 1:
                    /*
                     * Encode the whole array
                     */
                    _buf.Add(0x00);
                    foreach (AnaloguePoint analogue in _analogues)
                    {
                        AddInt32(analogue.ValueBig);
                    }
                    break;

                case 2:
                    /*
                     * Encode the parts of the array in the ranges of the shopping list
                     */
                    _buf.Add(0x00);
                    if ((_shoppingList.PointRanges[1].LastIndex - _shoppingList.PointRanges[1].FirstIndex) > 255)
                    {
                        throw new InvalidOperationException("Can't encode because there are more than 255 C-Tracs");
                    }
                    for (int i = _shoppingList.PointRanges[1].FirstIndex; i < _shoppingList.PointRanges[1].LastIndex + 1; i++)
                    {
                        AddInt32(_analogues[i].ValueBig);
                    }
                    break;

                case 3:
                    /*
                     * Encode the whole array
                     */
                    _buf.Add(0x00);
                    foreach (AnaloguePoint analogue in _analogues)
                    {
                        AddFloat(analogue.ValueFloat);
                    }
                    break;

                case 4:
                    /*
                     * Encode the parts of the array in the ranges of the shopping list
                     */
                    _buf.Add(0x00);
                    if ((_shoppingList.PointRanges[1].LastIndex - _shoppingList.PointRanges[1].FirstIndex) > 255)
                    {
                        throw new InvalidOperationException("Can't encode because there are more than 255 C-Tracs");
                    }
                    for (int i = _shoppingList.PointRanges[1].FirstIndex; i < _shoppingList.PointRanges[1].LastIndex + 1; i++)
                    {
                        AddFloat(_analogues[i].ValueFloat);
                    }
                    break;
            }

            return _buf.ToArray();
        }

        #endregion

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(base.ToString());

            builder.Append("\nAnalogues (" + _analogues.Length + "):");

            if (_analogues.Length > 0)
            {
                builder.AppendLine();

                foreach (AnaloguePoint analogue in _analogues)
                {
                    builder.AppendLine(analogue.ToString());
                }
            }
            return builder.ToString();
        }

    }
}
