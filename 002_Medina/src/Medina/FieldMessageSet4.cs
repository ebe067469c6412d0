using System;
using System.Collections.Generic;
using System.Linq;

namespace Medina
{
    /// <summary>
    /// Class to identify trend
    /// </summary>
    public class TrendIdentifier
    {
        private TrendPointType _type;
        private byte _num;
        private TrendStatisticType _stat;
        private ushort _timeBase;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pointType"></param>
        /// <param name="pointNumber"></param>
        /// <param name="statType"></param>
        /// <param name="timeBase"></param>
        public TrendIdentifier(
            TrendPointType pointType,
            byte pointNumber,
            TrendStatisticType statType,
            ushort timeBase)
        {
            _type = pointType;
            _num = pointNumber;
            _stat = statType;
            _timeBase = timeBase;
        }


        /// <summary>
        /// The trend point type
        /// </summary>
        public TrendPointType PointType
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The trend point number
        /// </summary>
        public byte PointNumber
        {
            get { return _num; }
            set { _num = value; }
        }

        /// <summary>
        /// The statistics type
        /// </summary>
        public TrendStatisticType StatType
        {
            get { return _stat; }
            set { _stat = value; }
        }

        /// <summary>
        /// Time base in seconds
        /// </summary>
        public ushort TimeBase
        {
            get { return _timeBase; }
            set { _timeBase = value; }
        }


        /// <summary>
        /// Return the identifier in byte-array form
        /// </summary>
        public byte[] GetIdentifier
        {
            get
            {
                byte[] id = new byte[5];

                id[0] = Convert.ToByte(_type);
                id[1] = Convert.ToByte(_num);
                id[2] = Convert.ToByte(_stat);
                id[3] = Convert.ToByte(_timeBase & 0xFF);
                id[4] = Convert.ToByte((_timeBase & 0xFF00) >> 8);

                return id;
            }
        }
    }


    /// <summary>
    /// Trend Create message from master to outstation
    /// </summary>
    public class MedMesTrendCreatePoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;
        private DateTime _align;

        /// <summary>
        /// Constructor for trend create message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="pointType"></param>
        /// <param name="pointNumber"></param>
        /// <param name="statType"></param>
        /// <param name="timeBase"></param>
        /// <param name="isAlternate"></param>
        /// <param name="align"></param>
        public MedMesTrendCreatePoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendPointType pointType,
            byte pointNumber,
            TrendStatisticType statType,
            ushort timeBase,
            DateTime align)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Configure Extended Trend";
            _messageIdent = "MEDSM1";

            this._id = new TrendIdentifier(pointType, pointNumber, statType, timeBase);
            this._align = align;
        }


        /// <summary>
        /// Constructor for trend create message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="isAlternate"></param>
        /// <param name="align"></param>
        /// <param name="id"></param>
        public MedMesTrendCreatePoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendIdentifier id,
            DateTime align)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Configure Extended Trend";
            _messageIdent = "MEDSM1";

            this._id = id;
            this._align = align;
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('1');

            // App layer
            _buf.Add(Convert.ToByte('1'));
            this.AddByteArray(this._id.GetIdentifier);
            byte day = 0xFF;
            if (_align.DayOfWeek != DateTime.Now.DayOfWeek)
            {
                day = Convert.ToByte(this._align.DayOfWeek);
                if (day == 0)
                {
                    day = 0x3E;
                }
            }
            _buf.Add(day);
            _buf.Add(Convert.ToByte(this._align.Hour));
            _buf.Add(Convert.ToByte(this._align.Minute));

            return _buf.ToArray();
        }
    }


    /// <summary>
    /// Trend Create response from outstation
    /// </summary>
    public class MedMesTrendCreateResponse : MedinaMessageResponse
    {
        /// <summary>
        /// Constructor for trend create response message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="isAlternate"></param>
        /// <param name="osErrBitSet"></param>
        public MedMesTrendCreateResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Configure Extended Trend Response";
            _messageIdent = "MEDSM1";
        }

        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart((char)('1' | MedinaMessage.InboundMask));

            // App layer
            _buf.Add(Convert.ToByte('Z'));

            return _buf.ToArray();
        }
    }


    /// <summary>
    /// Delete extended trend point from outstation
    /// </summary>
    public class MedMesTrendDeletePoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;

        /// <summary>
        /// Constructor for trend delete message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="pointType"></param>
        /// <param name="pointNumber"></param>
        /// <param name="statType"></param>
        /// <param name="timeBase"></param>
        /// <param name="isAlternate"></param>
        public MedMesTrendDeletePoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendPointType pointType,
            byte pointNumber,
            TrendStatisticType statType,
            ushort timeBase)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Delete Extended Trend";
            _messageIdent = "MEDSM2";

            this._id = new TrendIdentifier(pointType, pointNumber, statType, timeBase);
        }


        /// <summary>
        /// Constructor for trend delete message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="isAlternate"></param>
        /// <param name="id"></param>
        public MedMesTrendDeletePoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendIdentifier id)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Delete Extended Trend";
            _messageIdent = "MEDSM2";

            this._id = id;
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('2');

            // App layer
            _buf.Add(Convert.ToByte('2'));
            this.AddByteArray(this._id.GetIdentifier);

            return _buf.ToArray();
        }
    }


    /// <summary>
    /// Delete extended trend response from outstation
    /// </summary>
    public class MedMesTrendDeleteResponse : MedinaMessageResponse
    {
        /// <summary>
        /// Constructor for trend delete response message
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="osErrBitSet"></param>
        /// <param name="isAlternate"></param>
        public MedMesTrendDeleteResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            // Set message name and ident
            _messageName = "Delete Extended Trend Confirm";
            _messageIdent = "MEDSM2";
        }

        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart((char)('2' | MedinaMessage.InboundMask));

            // App layer
            _buf.Add(Convert.ToByte('Z'));

            return _buf.ToArray();
        }
    }


    /// <summary>
    /// Message to list extended trends
    /// </summary>
    public class MedMesTrendListPoll : MedinaMessagePoll
    {
        private ushort _firstEntry;

        /// <summary>
        /// Constructor for trend list poll
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="first"></param>
        /// <param name="isAlternate"></param>
        public MedMesTrendListPoll(int groupAddress, int outstationNumber, bool isAlternate,
            ushort first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "List Extended Trends Request";
            _messageIdent = "MEDSM3";

            this._firstEntry = first;
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('3');

            // App layer
            _buf.Add(Convert.ToByte('3'));
            this.AddUInt16(this._firstEntry);

            return _buf.ToArray();
        }
    }


    /// <summary>
    /// List of extended trends in outstation
    /// </summary>
    public class MedMesTrendListResponse : MedinaMessageResponse
    {
        private ushort _firstEntry;
        private byte _totalConfigured;
        private ushort _next;
        private Trend[] _trendList;

        /// <summary>
        /// Constructor for trend list response
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="osErrBitSet"></param>
        /// <param name="trendListArray"></param>
        /// <param name="first"></param>
        /// <param name="isAlternate"></param>
        public MedMesTrendListResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet,
            ushort first,
            Trend[] trendListArray)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            this._messageName = "List Extended Trends Response";
            this._messageIdent = "MEDSM3";

            this._firstEntry = first;
            this._trendList = trendListArray;
            this._totalConfigured = Convert.ToByte(this._trendList.Count());
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart((char)('3' | MedinaMessage.InboundMask));

            // App layer
            _buf.Add(Convert.ToByte('Z'));

            this.AddUInt16(_firstEntry);

            ushort end;
            if ((_totalConfigured - _firstEntry) > 0x0B)
            {
                _buf.Add(0x0C);
                this._next = Convert.ToUInt16(_firstEntry + 0x0C);
                end = this._next;
            }
            else
            {
                _buf.Add(Convert.ToByte(_totalConfigured - _firstEntry));
                end = this._totalConfigured;
                _next = 0xFFFF;
            }

            this.AddUInt16(_next);

            for (ushort ind = _firstEntry; ind < end; ++ind)
            {
                this.AddPointId(_trendList[ind].Point);
                _buf.Add(Convert.ToByte(_trendList[ind].Type));
                this.AddUInt16(_trendList[ind].Interval);
            }
            return _buf.ToArray();
        }


        /// <summary>
        /// The next trend to retrieve
        /// </summary>
        public ushort Next
        {
            get { return _firstEntry; }
        }

        /// <summary>
        /// The list of trends supplied by the outstation
        /// </summary>
        public Trend[] TrendList
        {
            get { return _trendList; }
        }


        /// <summary>
        /// Get the trend list returned from the outstation
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startIndex"></param>
        /// <param name="next"></param>
        /// <param name="rtu"></param>
        /// <returns></returns>
        public static Trend[] GetTrendList(byte[] buf, int startIndex, Rtu rtu, ref ushort next)
        {
            next = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 2);

            ushort num = buf[startIndex + 4]; // count
            TrendPointType type;
            byte val;
            TrendStatisticType stat;
            ushort time;

            Trend[] TrendList = new Trend[num];
            for (ushort i = 0; i < num; ++i)
            {
                type = (TrendPointType)buf[startIndex + 5 + i * 5];
                val = buf[startIndex + 6 + i * 5];
                stat = (TrendStatisticType)buf[startIndex + 7 + i * 5];
                time = MedinaMessage.GetUInt16LittleEndian(buf, startIndex + 8 + i * 5);

                try
                {
                    switch (type)
                    {
                        case TrendPointType.AnalogueInput:
                            TrendList[i] = new Trend(
                                rtu.Analogues.Number(val), // val
                                stat, // stat
                                time
                            );
                            break;

                        case TrendPointType.PulseCounter:
                            TrendList[i] = new Trend(
                                rtu.PulseCounters.Number(val), // val
                                stat, // stat
                                time
                            );
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("List Extended Trends Response from list: {0}", ex.ToString());
                }
            }

            return TrendList;
        }
    }


    /// <summary>
    /// Request info about extended trend
    /// </summary>
    public class MedMesTrendInfoPoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;

        /// <summary>
        /// Constructor for trend info poll
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="pointType"></param>
        /// <param name="pointNumber"></param>
        /// <param name="statType"></param>
        /// <param name="timeBase"></param>
        /// <param name="isAlternate"></param>
        public MedMesTrendInfoPoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendPointType pointType,
            byte pointNumber,
            TrendStatisticType statType,
            ushort timeBase)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Extended Trend Info Request";
            _messageIdent = "MEDSM4";

            this._id = new TrendIdentifier(pointType, pointNumber, statType, timeBase);
        }

        /// <summary>
        /// Constructor for trend info poll
        /// </summary>
        /// <param name="groupAddress"></param>
        /// <param name="outstationNumber"></param>
        /// <param name="isAlternate"></param>
        /// <param name="id"></param>
        public MedMesTrendInfoPoll(int groupAddress, int outstationNumber, bool isAlternate,
            TrendIdentifier id)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Extended Trend Info Request";
            _messageIdent = "MEDSM4";

            this._id = id;
        }


        /// <summary>
        /// Encode the message to a byte stream
        /// </summary>
        /// <returns>Encoded message</returns>
        public override byte[] Encode()
        {
            // Write in common information
            EncodeMessageStart('4');

            // App layer
            _buf.Add(Convert.ToByte('4'));
            this.AddByteArray(this._id.GetIdentifier);

            return _buf.ToArray();
        }
    }
}
