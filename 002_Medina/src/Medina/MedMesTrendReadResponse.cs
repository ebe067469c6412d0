using System;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// Trend read response. Up to around 96 trend data readings
    /// </summary>
    public class MedMesTrendReadResponse : MedinaMessageResponse
    {
        private TrendIdentifier _id;
        private TrendDataEntry<short>[] _trendDataAnalogue;
        private TrendDataEntry<uint>[] _trendDataCounter;
        private DateTime _next;

        // constructors

        /// <summary>
        /// First analogue response message constructor
        /// </summary>
        /// <param name="groupAddress">RTU group address</param>
        /// <param name="outstationNumber">RTU UAM</param>
        /// <param name="isAlternate">ALarm or normal message switch</param>
        /// <param name="osErrBitSet">Outstation Error Bit (true if it was previously set)</param>
        /// <param name="id">The Trend Identifier</param>
        /// <param name="tdea">Array of analogue trend data read</param>
        /// <param name="dtNext">Date and time of next read (or null time if we have it all)</param>
        public MedMesTrendReadResponse(int groupAddress, int outstationNumber,
                bool isAlternate, bool osErrBitSet, TrendIdentifier id,
                TrendDataEntry<short>[] tdea, DateTime dtNext) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Trend Read Response";
            _messageIdent = "b";
            _id = id;
            _trendDataAnalogue = tdea;
            _next = dtNext;
        }   // End of MedMesTrendReadResponse analogue constructor

        /// <summary>
        /// First counter response message constructor
        /// </summary>
        /// <param name="groupAddress">RTU group address</param>
        /// <param name="outstationNumber">RTU UAM</param>
        /// <param name="isAlternate">ALarm or normal message switch</param>
        /// <param name="osErrBitSet">Outstation Error Bit (true if it was previously set)</param>
        /// <param name="id">The Trend Identifier</param>
        /// <param name="tdec">Array of counter trend data read</param>
        /// <param name="dtNext">Date and time of next read (or null time if we have it all)</param>
        public MedMesTrendReadResponse(int groupAddress, int outstationNumber,
                bool isAlternate, bool osErrBitSet, TrendIdentifier id,
                TrendDataEntry<uint>[] tdec, DateTime dtNext) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Trend Read Response";
            _messageIdent = "b";
            _id = id;
            _trendDataCounter = tdec;
            _next = dtNext;
        }   // End of MedMesTrendReadResponse counter constructor

        // encode

        /// <summary>
        /// Encodes the message frame payload to the internal buffer
        /// </summary>
        /// <exception cref="MedinaException">In event of error in construction of frame</exception>
        public override byte[] Encode()
        {
            EncodeMessageStart('Q');
            _buf.Add(Convert.ToByte('T'));
            AddByteArray(_id.GetIdentifier);

            // At most 10 readings go in one frame, whatever the array holds. The first reading not
            // sent becomes the start time for the next poll.
            byte _responded = 10;

            switch (_id.PointType)
            {
                case TrendPointType.Analogue:
                    // The array must hold at least one entry, because its first timestamp is
                    // written without a check and an empty array throws here. The array matching
                    // the point type must also have been supplied, since the other one is null.
                    AddTimeEntry(_trendDataAnalogue[0].Time);
                    _responded = Math.Min(_responded,
                        Convert.ToByte(_trendDataAnalogue.Count<TrendDataEntry<Int16>>()));
                    _buf.Add(_responded);
                    if (_trendDataAnalogue.Count<TrendDataEntry<Int16>>() > _responded)
                    {
                        // Example: 25 readings give 10 sent, and _next is the time of reading 10,
                        // the eleventh. With 10 or fewer readings, _next becomes the base time,
                        // which tells the reader nothing follows. Encode overwrites the value
                        // given to the constructor.
                        _next = _trendDataAnalogue[_responded].Time;
                    }
                    else
                    {
                        _next = Time.MedinaBase;
                    }
                    AddTimeEntry(_next);
                    // add the data MSB first
                    for (byte _index = 0; _index < _responded; _index++)
                    {
                        AddInt16MSBFirst(_trendDataAnalogue[_index].Value);
                    }
                    break;

                case TrendPointType.Counter:
                    // Counter values go through AddUInt32 at 4 bytes each, while analogue values
                    // are written as 2 bytes each MSB first.
                    AddTimeEntry(_trendDataCounter[0].Time);
                    _responded = Math.Min(_responded,
                        Convert.ToByte(_trendDataCounter.Count<TrendDataEntry<UInt32>>()));
                    _buf.Add(_responded);
                    if (_trendDataCounter.Count<TrendDataEntry<UInt32>>() > _responded)
                    {
                        _next = _trendDataCounter[_responded].Time;
                    }
                    else
                    {
                        _next = Time.MedinaBase;
                    }
                    AddTimeEntry(_next);
                    for (byte _index = 0; _index < _responded; _index++)
                    {
                        AddUInt32(Convert.ToUInt32(_trendDataCounter[_index].Value));
                    }
                    break;

                // Any other point type gives a frame with only the identifier and no data or next
                // time.
                default:
                    break;
            }

            return _buf.ToArray<byte>();
        }   // End of MedMesTrendReadResponse.Encode

        #region properties

        /// <summary>
        /// Trend identifier
        /// </summary>
        public TrendIdentifier TrendID
        {
            get { return _id; }
        }

        /// <summary>
        /// Trend data on an analogue
        /// </summary>
        public TrendDataEntry<Int16>[] TrendDataAnalogue
        {
            get { return _trendDataAnalogue; }
        }

        /// <summary>
        /// Trend data on a counter
        /// </summary>
        public TrendDataEntry<UInt32>[] TrendDataCounter
        {
            get { return _trendDataCounter; }
        }
        /// <summary>
        /// True if the RTU indicates the next data element
        /// </summary>
        public bool FollowingData
        {
            get
            {
                // Only the date is compared, so any time on 1976-01-01 means no further data. This
                // assumes Time.MedinaBase falls on that date.
                if (_next.Year == 1976 
                    && _next.Month == 1 
                    && _next.Day == 1)
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
        }

        /// <summary>
        /// Date/time of next trend for next read request
        /// </summary>
        public DateTime Next
        {
            get { return _next; }
        }

        #endregion


        #region statics

        /// <summary>
        /// Gets the trend identifier from a byte array
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public static TrendIdentifier GetTrendIdentifier(byte[] buf, int startIndex)
        {
            return new TrendIdentifier(
                (TrendPointType)buf[startIndex + 0],
                buf[startIndex + 1],
                (TrendStatisticType)buf[startIndex + 2],
                MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 3));
        }   // End of MedMesTrendReadResponse.GetTrendIdentifier

        /// <summary>
        /// Gets the next trend packet location from a buffer containing this object's data
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public static DateTime GetTrendDateNextTime(byte[] buf, int startIndex)
        {
            DateTime _d1976 = new DateTime(1976, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The next time sits at offsets 6 to 9 as a big-endian day count from 1976, then an
            // hour byte and a minute byte.
            UInt16 _days = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 0x6);

            return (_d1976.AddDays(_days).AddHours(Convert.ToInt32(
                buf[startIndex + 0x8])).AddMinutes(Convert.ToInt32(
                buf[startIndex + 0x9])));
        }   // End of MedMesTrendReadResponse.GetTrendDateNextTime

        /// <summary>
        /// Gets the trend data for an analogue from a buffer containing this object's data
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <param name="rtu"></param>
        /// <returns></returns>
        public static TrendDataEntry<Int16>[] GetTrendDataAnalogue(byte[] buf, int startIndex, Rtu rtu)
        {
            // The point number is read from offset 3 here, while GetTrendIdentifier reads it from
            // offset 1, so the two views of the buffer are aligned differently.
            byte _target = buf[startIndex + 0x03];
            // Without scaling, the raw value is shown as plain text.
            IPointScaling _scale = rtu.Analogues.Number(_target).Scale;

            UInt16 _timebase, _days;
            DateTime _d1976, _date, _tFirst, _tNext;
            byte _numResponded;
            GetHeaderValuesAnalogue(buf, startIndex, out _timebase, out _d1976,
                out _days, out _tFirst, out _date, out _tNext, out _numResponded);
            TrendDataEntry<Int16>[] _tdea = new TrendDataEntry<Int16>[_numResponded];

            for (int _index = 0; _index < _numResponded; _index++)
            {
                // The raw 16 bits are cast to Int16, so values from 0x8000 up come out negative.
                // Readings start at offset 0x0A and take 2 bytes each.
                Int16 _val = (Int16)MedinaMessage.GetUInt16BigEndian(buf, 
                    startIndex + 0xa + (_index * 2));
                String _valText = _scale != null ? _scale.GetScaledValueString(_val) : _val.ToString();
                // Each reading is spaced by the time base in minutes. Example: a time base of 15
                // gives the third reading (index 2) at the start time plus 30 minutes.
                _tdea[_index] = new TrendDataEntry<Int16>(_tNext.AddMinutes(_index * _timebase),_val, _valText);
            }

            return (_tdea);
        }   // End of MedMesTrendReadResponse.GetTrendDataAnalogue

        /// <summary>
        /// Gets the trend data for a counter from a buffer containing this object's data
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <param name="rtu"></param>
        /// <returns></returns>
        public static TrendDataEntry<UInt32>[] GetTrendDataCounter(byte[] buf, int startIndex, Rtu rtu)
        {
            byte _target = buf[startIndex + 0x03];
            // Counters are looked up through the indexer, not Number(), so the point number may
            // map to a different entry than it does for analogues.
            IPointScaling _scale = rtu.PulseCounters[_target].Scale;

            UInt16 _timebase, _days;
            DateTime _d1976, _date, _tFirst, _tNext;
            byte _numResponded;
            // This uses the same header reader as the analogue path, so counter frames are assumed
            // to share the analogue header layout.
            GetHeaderValuesAnalogue(buf, startIndex, out _timebase, out _d1976,
                out _days, out _tFirst, out _date, out _tNext, out _numResponded);
            TrendDataEntry<UInt32>[] _tdec = new TrendDataEntry<UInt32>[_numResponded];

            for (byte _index = 0; _index < _numResponded; _index++)
            {
                // Slots are 4 bytes apart and start at offset 0x0B, but only 16 bits of each slot
                // are read, so counter values above 65535 cannot be shown.
                UInt32 _val = MedinaMessage.GetUInt16BigEndian(buf,
                        startIndex + 0xb + (_index * 4));
                String _valText = _scale != null ? _scale.GetScaledValueString(_val) : _val.ToString();
                _tdec[_index] = new TrendDataEntry<UInt32>(_tNext.AddMinutes(_index * _timebase), _val, _valText);
            }

            return (_tdec);
        }   // End of MedMesTrendReadResponse.GetTrendDataCounter

        /// <summary>
        /// Gets the various parts of the buffer containing this object's data
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <param name="timebase"></param>
        /// <param name="d1976"></param>
        /// <param name="days"></param>
        /// <param name="tStart"></param>
        /// <param name="date"></param>
        /// <param name="tNext"></param>
        /// <param name="numResponded"></param>
        private static void GetHeaderValuesAnalogue(byte[] buf, int startIndex,
                out UInt16 timebase, out DateTime d1976, out UInt16 days,
                out DateTime tStart, out DateTime date, out DateTime tNext,
                out byte numResponded)
        {
            // 0 to 9 header - where point bytes started are marked
            // 10 onwards are actual measurements of 2 bytes each
            // up to 21 measurements (21 * 2 = 42) - last is at 0x31
            timebase = MedinaMessage.GetUInt16LittleEndian(buf,
                            startIndex + 1);
            d1976 = new DateTime(1976, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            days = MedinaMessage.GetUInt16BigEndian(buf,
                            startIndex + 0x4);
            tStart = d1976.AddDays(days);
            date = tStart.AddHours(Convert.ToInt32(buf[startIndex + 0x6]));
            tNext = date.AddMinutes(buf[startIndex + 0x7]);
            // The reading count comes straight from the frame. A count larger than the buffer
            // holds will make the value loops read past its end.
            numResponded = buf[startIndex + 0x8];
        }   // End of MedMesTrendReadResponse.GetHeaderValuesAnalogue

        #endregion
    }   // End of class MedMesTrendReadResponse
}
