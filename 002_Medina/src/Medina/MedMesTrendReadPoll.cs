using System;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// Retrieval of Trend data from a given point, beginning at a certain time.
    /// Should be first in a sequence. If successful, we will expect more.
    /// </summary>
    public class MedMesTrendReadPoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;
        private DateTime _first;

        /// <summary>
        /// Used for the first in a run of reads
        /// </summary>
        /// <param name="groupAddress">RTU group address</param>
        /// <param name="outstationNumber">RTU UAM</param>
        /// <param name="isAlternate">ALarm or normal message switch</param>
        /// <param name="pointType">Analogue or counter</param>
        /// <param name="pointNumber">point number</param>
        /// <param name="statType">Stat type - AVERAGE, etc</param>
        /// <param name="timeBase">How long ago it ended (computed by GetUIntTimeBase)</param>
        /// <param name="first">Time of the first - above plus this gives complete picture</param>
        public MedMesTrendReadPoll(int groupAddress, int outstationNumber,
                bool isAlternate, TrendPointType pointType, byte pointNumber, 
                TrendStatisticType statType, ushort timeBase, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            // This poll and the overload below set the same name and ident. Both must stay in step
            // with the "b" ident of the trend read response.
            _messageName = "Trend Read";
            _messageIdent = "b";
            _id = new TrendIdentifier(pointType, 
                pointNumber, statType, timeBase);
            _first = first;
        }
        
        /// <summary>
        /// Used for the first in a run of reads
        /// </summary>
        /// <param name="groupAddress">RTU group address</param>
        /// <param name="outstationNumber">RTU UAM</param>
        /// <param name="isAlternate">ALarm or normal message switch</param>
        /// <param name="id">Trend Identifier</param>
        /// <param name="first">Time of the first - above plus this gives complete picture</param>
        public MedMesTrendReadPoll(int groupAddress, int outstationNumber,
                bool isAlternate, TrendIdentifier id, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Trend Read";
            _messageIdent = "b";
            _id = id;
            _first = first;
        }   // End of MedMesTrendReadPoll constructor

        /// <summary>
        /// Encode the message to a buffer
        /// </summary>
        /// <returns>Byte array of encoded message</returns>
        public override byte[] Encode()
        {
            // days since 1976 January 01
            DateTime _start = new DateTime(1976, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Example: 1976-01-11 08:15 gives 10 days, which is encoded after hour 8 and minute
            // 15. A time before 1976, or more than 65535 days after it, makes Convert.ToUInt16
            // throw.
            ushort _days = Convert.ToUInt16(_first.Subtract(_start).Days);

            // The frame is the trend identifier, then the start time as hour, minute and a
            // big-endian day count. This is the same hour, minute, day order that
            // GetTrendDateNextTime reads back.
            EncodeMessageStart('Q');
            _buf.Add(Convert.ToByte('T'));
            AddByteArray(_id.GetIdentifier);
            _buf.Add(Convert.ToByte(_first.Hour));
            _buf.Add(Convert.ToByte(_first.Minute));
            AddUInt16MSBFirst(_days);

            return _buf.ToArray<byte>();
        }

    }   // End of MedMesTrendReadPoll

}   // End of namespace Medina
