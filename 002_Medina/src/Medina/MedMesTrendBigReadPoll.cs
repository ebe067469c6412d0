/*
 * Encodes a request for a block of trend readings, and encodes or decodes the matching response.
 * The poll sends a width, the trend identifier and the first wanted time as hour, minute and a day
 * count from 1 January 2000. The response holds either 32-bit counter readings or analogue
 * readings, plus the start time of the next block. Its static methods read these fields from a
 * received buffer at fixed offsets from startIndex, with GetBigParms supplying the shared timing
 * and count and LimitCountToBuffer keeping the count within the bytes present.
 */
using System;
using System.Linq;

namespace Medina
{
    public class MedMesTrendBigReadPoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;
        private DateTime _first;
        private TrendWidthType _width;

        #region Constructor_Methods

        /// <summary>
        /// Both constructors fix the requested width at SixtyFour; only where the identifier comes
        /// from differs.
        /// </summary>
        public MedMesTrendBigReadPoll(int groupAddress, int outstationNumber, bool isAlternate,
                                      TrendPointType pointType, byte pointNumber, TrendStatisticType statType,
                                      ushort timeBase, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Trend Read Request";
            _messageIdent = "W";
            _width = TrendWidthType.SixtyFour;
            _id = new TrendIdentifier(pointType, pointNumber, statType, timeBase);
            _first = first;
        }

        public MedMesTrendBigReadPoll(int groupAddress, int outstationNumber, bool isAlternate,
                                      TrendIdentifier id, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Trend Read Request";
            _messageIdent = "W";
            _width = TrendWidthType.SixtyFour;
            _id = id;
            _first = first;
        }

        #endregion Constructor_Methods


        #region Instance_Methods

        public override byte[] Encode()
        {
            DateTime startDate = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Whole days since 2000-01-01 UTC, with the time of day sent separately below.
            // Convert.ToUInt16 throws an OverflowException if the count is negative or above
            // 65535. Example: 2000-01-03 14:30 gives days 2, hour 14, minute 30.
            UInt16 days = Convert.ToUInt16(_first.Subtract(startDate).Days);

            EncodeMessageStart('S');

            _buf.Add(Convert.ToByte('1'));  //Version for Hiway 2

            _buf.Add(Convert.ToByte(_width));
            AddByteArray(_id.GetIdentifier);

            _buf.Add(Convert.ToByte(_first.Hour));
            _buf.Add(Convert.ToByte(_first.Minute));
            // The day count goes high byte first, after the hour and minute bytes.
            AddUInt16MSBFirst(days);

            return _buf.ToArray();
        }
        #endregion Instance_Methods
    }


    public class MedMesTrendBigReadResponse : MedinaMessageResponse
    {
        private TrendIdentifier _id;
        private TrendDataEntry<UInt32>[] _rdgs32;
        private TrendDataEntry<AnalogueValue>[] _rdgsAnalog;
        private DateTime _nextStart;
        private TrendWidthType _width;


        #region Constructor_Methods

        /// <summary>
        /// For 32-bit counter readings: the width is fixed at Thirty2 and the analogue array stays
        /// null.
        /// </summary>
        public MedMesTrendBigReadResponse(int groupAddress, int outstationNumber, bool isAlternate,
                                          bool osErrBitSet, TrendIdentifier id, TrendDataEntry<UInt32>[] tdeb,
                                          DateTime dtNext)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Trend Read Response";
            _messageIdent = "W";
            _width = TrendWidthType.Thirty2;
            _id = id;
            _rdgs32 = tdeb;
            _rdgsAnalog = null;
            _nextStart = dtNext;
        }

        /// <summary>
        /// For analogue readings with a caller-chosen width; the 32-bit array stays null, so
        /// TrendData32 returns null.
        /// </summary>
        public MedMesTrendBigReadResponse(int groupAddress, int outstationNumber, bool isAlternate,
                                          bool osErrBitSet, TrendIdentifier id, TrendDataEntry<AnalogueValue>[] tde,
                                          DateTime dtNext, TrendWidthType width)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Trend Read Response Big";
            _messageIdent = "W";
            _width = width;
            _id = id;
            _rdgs32 = null;
            _rdgsAnalog = tde;
            _nextStart = dtNext;
        }

        #endregion Constructor_Methods

        #region Instance_Methods
        public override byte[] Encode()
        {
            EncodeMessageStart('T');
            _buf.Add(Convert.ToByte('1'));  //Version for Hiway 2
            _buf.Add(Convert.ToByte(_width));
            AddByteArray(_id.GetIdentifier);

            Byte bc = 0x42;

            switch (_width)
            {
                case TrendWidthType.Thirty2:
                    // The first reading's time is written before the count of readings actually
                    // sent.
                    AddTimeEntry(_rdgs32[0].Time);
                    bc = (Byte)Math.Min(bc, _rdgs32.Count());
                    _buf.Add(bc);

                    // When more readings exist than were sent, the next block starts at the first
                    // unsent reading; otherwise Time.MedinaBase marks that nothing follows, which
                    // FollowingData reads back. Example: 70 readings send 0x42 entries and set the
                    // next start to the entry at index 0x42, while 10 readings send all 10 and
                    // store MedinaBase.
                    _nextStart = _rdgs32.Count() > bc ? _rdgs32[bc].Time : Time.MedinaBase;
                    AddTimeEntry(_nextStart);

                    for (Byte i = 0; i < bc; i++)
                    {
                        AddUInt32(_rdgs32[i].Value);
                    }
                    break;
            }

            return _buf.ToArray();
        }
        #endregion Instance_Methods


        #region Properties
        public TrendIdentifier TrendID { get { return _id; } }

        public TrendDataEntry<UInt32>[] TrendData32 { get { return _rdgs32; } }

        public TrendDataEntry<AnalogueValue>[] TrendData { get { return _rdgsAnalog; } }

        public TrendWidthType DataSize { get { return _width; } }

        /// <summary>
        /// True unless the next start falls on the same calendar day as Time.MedinaBase; hours and
        /// minutes are not compared.
        /// </summary>
        public Boolean FollowingData
        {
            get
            {
                return !(_nextStart.Year == Time.MedinaBase.Year && _nextStart.Month == Time.MedinaBase.Month && _nextStart.Day == Time.MedinaBase.Day);
            }
        }

        public DateTime Next { get { return _nextStart; } }

        #endregion Properties

        #region Static_Methods

        /// <summary>
        /// Offsets in these static readers are relative to startIndex in a received buffer.
        /// </summary>
        public static byte GetTrendBigDataWidth(byte[] buf, int startIndex)
        {
            return buf[startIndex + 26];
        }

        public static TrendIdentifier GetTrendBigIdentifier(Byte[] buf, Int32 startIndex)
        {
            // The identifier fields sit at offsets 38 to 42, with the time base read little-endian
            // from 41.
            return new TrendIdentifier((TrendPointType)buf[startIndex + 38], buf[startIndex + 39], (TrendStatisticType)buf[startIndex + 40], MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 41));
        }

        /// <summary>
        /// Rebuilds a UTC time from 2000-01-01 using a big-endian day count at offset 13, the hour
        /// at 15 and the minute at 16. Example: bytes 0x00 0x02, 14, 30 give 2000-01-03 14:30.
        /// </summary>
        public static DateTime GetTrendBigDateNextTime(Byte[] buf, Int32 startIndex)
        {
            DateTime dts = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            UInt16 u16 = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 13);

            DateTime dtd = dts.AddDays(u16);
            return dtd.AddHours(buf[startIndex + 15]).AddMinutes(buf[startIndex + 16]);
        }

        public static TrendDataEntry<UInt32>[] GetTrendBigData32(Byte[] buf, Int32 startIndex, Rtu rtu)
        {
            // The byte at offset 26 selects the pulse counter whose scaling formats each value.
            Int32 totIndex = buf[startIndex + 26];
            IPointScaling scale = rtu.PulseCounters.Number(totIndex).Scale;

            UInt16 tps;
            DateTime firstTime;
            UInt16 days;
            DateTime start, date, firstTRstamp;
            Byte count;

            GetBigParms(buf, startIndex, out tps, out firstTime, out days, out start, out date, out firstTRstamp, out count);
            // Each entry is four bytes, so the count is trimmed to what the buffer holds after
            // offset 43.
            count = LimitCountToBuffer(buf, startIndex, 4, count);

            TrendDataEntry<UInt32>[] u32s = new TrendDataEntry<uint>[count];
            for (Int32 i = 0; i < count; i++)
            { 
                // Entries are little-endian and consecutive from offset 43, and each one is
                // stamped tps minutes after the one before. Without a scaling, the value string is
                // the plain decimal number.
                UInt32 u32 = MedinaMessage.GetUInt32LittleEndian(buf, startIndex + 43 + (i * 4));
                String val = scale == null ? u32.ToString() : scale.GetScaledValueString(u32);
                u32s[i] = new TrendDataEntry<UInt32>(firstTRstamp.AddMinutes(i*tps), u32, val);
            }
            return u32s;
        }

        public static TrendDataEntry<AnalogueValue>[] GetTrendBigDataAnalogueValue(Byte[] buf, Int32 startIndex, Rtu rtu, ref TrendWidthType trendWidth)
        {
            Int32 anaIndex = buf[startIndex + 26];

            UInt16 tps;
            DateTime firstTime;
            UInt16 days;
            DateTime start, date, firstTRstamp;
            Byte count;

            GetBigParms(buf, startIndex, out tps, out firstTime, out days, out start, out date, out firstTRstamp, out count);

            AnaloguePointWidth w = AnaloguePointWidth.Sixteen;
            Int32 size = 6;

            // The width byte at offset 26 is handed back through trendWidth and sets the entry
            // size: Chop and Sixteen use 6 bytes, ThirtyTwo uses 8 and SixtyFour uses 10. Any
            // other value keeps the Sixteen and 6-byte defaults.
            trendWidth = (TrendWidthType)buf[startIndex + 26];
            switch (trendWidth)
            {
                case TrendWidthType.Chop:
                    w = AnaloguePointWidth.Sixteen;
                    size = 6;
                    break;

                case TrendWidthType.Sixteen:
                    w = AnaloguePointWidth.Sixteen;
                    size = 6;
                    break;

                case TrendWidthType.ThirtyTwo:
                    w = AnaloguePointWidth.ThirtyTwo;
                    size = 8;
                    break;

                case TrendWidthType.SixtyFour:
                    w = AnaloguePointWidth.SixtyFour;
                    size = 10;
                    break;
            }

            // The count is trimmed using this width's entry size, so 10-byte entries fit fewer
            // into the same buffer than 6-byte ones.
            count = LimitCountToBuffer(buf, startIndex, size, count);
            TrendDataEntry<AnalogueValue>[] av = new TrendDataEntry<AnalogueValue>[count];

            Byte[] buffer = new Byte[size];
            for (Byte i = 0; i < count; i++)
            {
                // The whole entry is copied, and the value reads as many bytes as its width
                // takes, so a 64-bit value gets all eight.
                if (size > 3)
                {
                    AnalogueValue a = new AnalogueValue(w);
                    Array.Copy(buf, startIndex + 43 + (i * size), buffer, 0, size);
                    a.ValueByte = buffer;

                    // Without a configured scaling, FloatBitsScaling formats the 64-bit value.
                    IPointScaling scale = rtu.Analogues[anaIndex].Scale;
                    if (scale == null)
                        scale = new Support.FloatBitsScaling();
                    String val = scale.GetScaledValueString(a.ValueI64);
                    av[i] = new TrendDataEntry<AnalogueValue>(firstTRstamp.AddMinutes(i * tps), a, val);
                }
            }
            return av;
        }

        /// <summary>
        /// Shared timing for both readers: tps is read little-endian from offset 39, the first
        /// reading time is built as in GetTrendBigDateNextTime, and the entry count comes from
        /// offset 42.
        /// </summary>
        private static void GetBigParms(Byte[] buf, Int32 startIndex, out UInt16 tps, out DateTime firstTime,
                                        out UInt16 days, out DateTime start, out DateTime date,
                                        out DateTime firstTRstamp, out Byte count)
        {
            tps = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 39);
            firstTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            days = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 13);
            start = firstTime.AddDays(days);
            date = start.AddHours(buf[startIndex + 15]);
            firstTRstamp = date.AddMinutes(buf[startIndex + 16]);
            count = buf[startIndex + 42];
        }

        /// <summary>
        /// Counts whole entries of the given size after offset 43 and returns the smaller of that
        /// and count, so a buffer ending at or before offset 43 gives 0. Example: length 100,
        /// startIndex 0 and size 6 leave 57 bytes, which is 9 entries, so a count of 20 becomes 9.
        /// </summary>
        private static Byte LimitCountToBuffer(Byte[] buf, Int32 startIndex, Int32 size, Byte count)
        {
            Int32 remaining = buf.Length - (startIndex + 43);
            Int32 available = remaining > 0 ? remaining / size : 0;
            return available < count ? (Byte)available : count;
        }

        #endregion Static_Methods


    }

}
