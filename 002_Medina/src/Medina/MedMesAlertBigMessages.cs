using System;
using System.Linq;
using Support;

namespace Medina
{
    /// <summary>
    /// Reply to a big alert read. Its entries follow the layout of the alert read response, after
    /// the big read marker that Decode has already passed.
    /// </summary>
    public class MedMesAlertBigReadResponse : MedinaMessageResponse
    {
        private AlertBig[] _alerts;
        private bool _alarm;
        private UInt16 _series;
        private bool _further;

        public MedMesAlertBigReadResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet,
            AlertBig[] alerts, bool alarm, UInt16 seriesNumber, bool further)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Alert big read response";
            _messageIdent = "R078";
            _alerts = alerts;
            _alarm = alarm;
            _series = seriesNumber;
            _further = further;
        }

        public AlertBig[] Alerts { get { return _alerts; } }

        /// <summary>
        /// Decodes the entries as MedMesAlertReadResponse.GetAlerts does and keeps the time,
        /// series and alarm flag of each.
        /// </summary>
        public static AlertBig[] GetAlerts(byte[] buf, int startIndex, out bool alarm, out UInt16 series, out bool further)
        {
            bool destructive;
            Alert[] alerts = MedMesAlertReadResponse.GetAlerts(buf, startIndex, out destructive, out alarm, out series, out further);
            return alerts.Select(a => new AlertBig { alertTime = a.Time, Series = a.Series, Alarm = a.Alarm }).ToArray();
        }

        public override byte[] Encode()
        {
            throw new NotSupportedException("Only the decoding of the big alert read reply is known");
        }
    }

    /// <summary>
    /// Reply to a big alert acknowledge.
    /// </summary>
    public class MedMesAlertBigAcknowledgeResponse : MedinaMessageResponse
    {
        private bool _acknowledged;

        public MedMesAlertBigAcknowledgeResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, bool acknowledged)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Alert big acknowledge response";
            _messageIdent = "R078";
            _acknowledged = acknowledged;
        }

        public bool Acknowledged { get { return _acknowledged; } }

        public override byte[] Encode()
        {
            throw new NotSupportedException("Only the decoding of the big alert acknowledge reply is known");
        }
    }

    /// <summary>
    /// Empty reply to a set analogue levels poll; Decode tells it from the recording reply by the
    /// Rtu's AnalogueLimitsBeingSent.
    /// </summary>
    public class MedMesAlertBigSetAnalogueLevelsResponse : MedinaMessageResponse
    {
        public MedMesAlertBigSetAnalogueLevelsResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Alert big set analogue levels response";
            _messageIdent = "R078";
        }

        public override byte[] Encode()
        {
            // The code Decode takes this reply under, with no body.
            EncodeMessageStart((char)(ConstantResources.ReadInt32(12875) + 3));
            return _buf.ToArray();
        }
    }

    /// <summary>
    /// Empty reply to a set analogue recording poll.
    /// </summary>
    public class MedMesAlertBigSetAnalogueRecordingResponse : MedinaMessageResponse
    {
        public MedMesAlertBigSetAnalogueRecordingResponse(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
            : base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Alert big set analogue recording response";
            _messageIdent = "R078";
        }

        public override byte[] Encode()
        {
            EncodeMessageStart((char)(ConstantResources.ReadInt32(12875) + 3));
            return _buf.ToArray();
        }
    }

    /// <summary>
    /// Poll sending a batch of analogue alarm limits; answered by
    /// MedMesAlertBigSetAnalogueLevelsResponse.
    /// </summary>
    public class MedMesAlertBigSetAnalogueLimits : MedinaMessagePoll
    {
        private LimitDefinition[] _limits;

        public MedMesAlertBigSetAnalogueLimits(int groupAddress, int outstationNumber, bool isAlternate, LimitDefinition[] limits)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Alert big set analogue limits poll";
            _messageIdent = "R078";
            _limits = limits;
        }

        public LimitDefinition[] Limits { get { return _limits; } }

        public override byte[] Encode()
        {
            throw new NotSupportedException("The layout of the analogue limits poll is not known");
        }
    }
}
