using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Medina
{
    /// <summary>
    /// Response giving information on a string of data held in RTU memory - typically time-based statistics 
    /// </summary>
    public class MedMesTrendInfoResponse : MedinaMessageResponse
    {
        // data
        private TrendIdentifier _id;
        private DateTime _first;
        private DateTime _last;
        private Trend _trendInfo;

        /// <summary>
        /// Trend List information response constructor
        /// </summary>
        /// <param name="groupAddress">RTU group address</param>
        /// <param name="outstationNumber">RTU UAM</param>
        /// <param name="isAlternate">ALarm or normal message switch</param>
        /// <param name="id">Trend Identifier</param>
        /// <param name="tl">Trend List entry which obtained this information</param>
        ///  <param name="osErrBitSet">Outstation Error Bit (true if it was previously set)</param>
        public MedMesTrendInfoResponse(int groupAddress, int outstationNumber,
                bool isAlternate, bool osErrBitSet,
                TrendIdentifier id, Trend tl)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Trend List Information";
            _messageIdent = "T";

            _id = id;

            // With a null trend list, _trendInfo stays null and the dates stay at
            // DateTime.MinValue. Encode then sends it as a list with no entries.
            if (tl != null)
            {
                _trendInfo = tl;
                _first = tl.DateTimeFirst;
                _last = tl.DateTimeLast;
            }
        }

        // encode

        /// <summary>
        /// Encodes the message frame payload to the internal buffer
        /// </summary>
        /// <exception cref="MedinaException">In event of error in construction of frame</exception>
        public override byte[] Encode()
        {
            // Day counts in this frame are taken from the start of 1976, as GetTrendInfo reads them.
            DateTime start = new DateTime(1976, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            EncodeMessageStart('Q');
            _buf.Add(Convert.ToByte('I'));
            AddByteArray(_id.GetIdentifier);

            // Reversing the bytes by hand and then calling AddUInt16 is meant to put the count on
            // the wire MSB first. This relies on AddUInt16 writing in host order. Convert.ToUInt16
            // throws if the count is negative or above 65535.
            byte[] num = BitConverter.GetBytes(Convert.ToUInt16(_trendInfo == null ? 0 : _trendInfo.NumberRetrieved));
            Array.Reverse(num); // get MSB first
            AddUInt16(BitConverter.ToUInt16(num, 0));

            // The 8 bytes written in the else branch match the 8 bytes (two hour, minute
            // and day groups) written here, so an empty list gives a frame of the same length.
            if (_trendInfo != null && _trendInfo.NumberRetrieved > 0) // not interested if zero
            {
                _buf.Add(Convert.ToByte(_first.Hour));
                _buf.Add(Convert.ToByte(_first.Minute));
                // Example: a first entry at 1976-01-03 14:30 gives bytes 14, 30, then days 0x0002.
                // A date before 1976 makes the day count negative, and Convert.ToUInt16 throws.
                AddUInt16MSBFirst(Convert.ToUInt16((_first - start).Days));

                _buf.Add(Convert.ToByte(_last.Hour));
                _buf.Add(Convert.ToByte(_last.Minute));
                AddUInt16MSBFirst(Convert.ToUInt16((_last - start).Days));
            }
            else
            {
                AddByteArray(new byte[8]);  // send us dummy data if no entries
            }

            return _buf.ToArray<byte>();
        }   // End of MedMesTrendInfoResponse.Encode

        #region properties

        /// <summary>
        /// Trend identifier
        /// </summary>
        public TrendIdentifier Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Start date time of the first entry in the trend list
        /// </summary>
        public DateTime InfoFirst
        {
            get { return _first; }
        }

        /// <summary>
        /// Start date time of the last entry in the trend list
        /// </summary>
        public DateTime InfoLast
        {
            get { return _last; }
        }

        /// <summary>
        /// Trend list information
        /// </summary>
        public Trend TrendListInfo
        {
            get { return _trendInfo; }
        }
        #endregion

        #region static helpers

        /// <summary>
        /// Extracts a Trend Identifier from a buffer
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public static TrendIdentifier GetId(byte[] buf, int startIndex)
        {
            // Layout is point type, point number, statistic type, then a little-endian 16-bit time
            // base at offset 3. The same layout is read by
            // MedMesTrendReadResponse.GetTrendIdentifier.
            return new TrendIdentifier(
                (TrendPointType)buf[startIndex + 0],
                buf[startIndex + 1],
                (TrendStatisticType)buf[startIndex + 2],
                MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 3));
        }   // End of MedMesTrendInfoResponse.GetId

        /// <summary>
        /// Extracts the trend information from a buffer containing this object
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <param name="rtu"></param>
        /// <param name="tid"></param>
        /// <returns></returns>
        public static Trend GetTrendInfo(byte[] buf, int startIndex, Rtu rtu,
            TrendIdentifier tid)
        {
            Trend _t = null;

            // Only analogue and counter points give a trend. Any other point type returns null,
            // and the caller must handle that.
            switch (tid.PointType)
            {
                case TrendPointType.Analogue:
                    _t = new Trend(
                        rtu.Analogues.Number(tid.PointNumber),
                        tid.StatType, tid.TimeBase);
                    break;

                case TrendPointType.Counter:
                    _t = new Trend(
                        rtu.PulseCounters.Number(tid.PointNumber),
                        tid.StatType, tid.TimeBase);
                    break;

                default:
                    _t = null;
                    break;
            }

            if (_t != null)
            {
                // number retrieved is a string (520 compliance) only if RTU is 
                // a 520 FDL and has config mode 17 or lower
                if ((rtu.hwType == HardwareType.Rtu520FDL ||
                    rtu.hwType == HardwareType.Rtu520FDLv2 ||
                    rtu.hwType == HardwareType.Rtu520FDLv3)
                    && rtu.ConfigInfo.ConfigNumberAsValue <= 17)
                {
                    // Older 520 FDL configurations, at mode 17 or lower, send the available count
                    // big-endian. All other outstations send it little-endian at the same offset
                    // 15.
                    _t.NumberAvailable = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 15);    // number available
                }
                else
                {
                    _t.NumberAvailable = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 15);    // number available
                }
                // get the time of the first
                UInt16 _dateBit = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 17);
                DateTime _start = new DateTime(1976, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime _dFirst = _start.AddDays(_dateBit);   
                _t.DateTimeFirst = _dFirst.AddHours(buf[startIndex + 19])
                    .AddMinutes(buf[startIndex + 20]);

                // now for the last
                _dateBit = MedinaMessage.GetUInt16BigEndian(buf, startIndex + 21);
                _dFirst = _start.AddDays(_dateBit);
                _t.DateTimeLast = _dFirst.AddHours(buf[startIndex + 23])
                    .AddMinutes(buf[startIndex + 24]);
            }
            else
            {
                Console.WriteLine("Failed to create trend list structure");
            }

            return (_t);
        }   // End of MedMesTrendInfoResponse.GetTrendInfo

        #endregion
    }   // End of class MedMesTrendInfoResponse
}
