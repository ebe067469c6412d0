/*
 * Builds the poll and response messages that acknowledge a trend in the Medina HiWay protocol. The
 * poll carries a trend identifier and a start time, while the response carries only the message
 * start and a version byte. Both classes fill the shared _buf through base-class helpers inside
 * Encode and return it as an array.
 */
using System;
using System.Linq;

namespace Medina
{
    public class MedMesTrendAcknowledgePoll : MedinaMessagePoll
    {
        private TrendIdentifier _id;
        private DateTime _first;

        #region Constructor_Methods

        /// <summary>
        /// Builds the trend identifier from its point type, number, statistic and time base. The
        /// second constructor takes a ready identifier, and both leave the same state.
        /// </summary>
        public MedMesTrendAcknowledgePoll(int groupAddress, int outstationNumber, bool isAlternate,
                                      TrendPointType pointType, byte pointNumber, TrendStatisticType statType,
                                      ushort timeBase, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Big Trend Acknowledge";
            _messageIdent = "X";
            _id = new TrendIdentifier(pointType, pointNumber, statType, timeBase);
            _first = first;
        }

        public MedMesTrendAcknowledgePoll(int groupAddress, int outstationNumber, bool isAlternate,
                                      TrendIdentifier id, DateTime first)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Big Trend Acknowledge";
            _messageIdent = "X";
            _id = id;
            _first = first;
        }

        #endregion Constructor_Methods


        #region Instance_Methods

        /// <summary>
        /// Writes the start with type 'U', then the '1' version byte, then the identifier bytes and
        /// then the first time, in that order.
        /// </summary>
        public override byte[] Encode()
        {
            EncodeMessageStart('U');    //Medina HiWay type message

            _buf.Add(System.Convert.ToByte('1'));   //Medina version for Hiway2

            AddByteArray(_id.GetIdentifier);
            AddTimeEntry(_first);

            return _buf.ToArray();
        }

        #endregion Instance_Methods


        #region Properties
        public TrendIdentifier ID { get { return _id; } }
        #endregion Properties


    }



    public class MedMesTrendAcknowledgeResponse : MedinaMessageResponse
    {
        #region Constructor_Methods

        /// <summary>
        /// The response holds no trend data, so Encode emits just the 'V' start and the version
        /// byte.
        /// </summary>
        public MedMesTrendAcknowledgeResponse(int groupAddress, int outstationNumber, bool isAlternate,
                                              bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Big Trend Acknowledge";
            _messageIdent = "X";
        }

        #endregion Constructor_Methods

        #region Instance_Methods
        public override byte[] Encode()
        {
            EncodeMessageStart('V');

            _buf.Add(Convert.ToByte('1'));  //Version for Hiway 2

            return _buf.ToArray();
        }
        #endregion Instance_Methods
    }

}
