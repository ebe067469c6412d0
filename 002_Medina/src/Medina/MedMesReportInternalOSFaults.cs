using System;
using System.Linq;

namespace Medina
{
    public class MedMesReportInternalOSFaultsPoll : MedinaMessagePoll
    {
        public MedMesReportInternalOSFaultsPoll(int groupAddress, int outstationNumber, bool isAlternate)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Report internal OS faults poll";
            _messageIdent = "98";
        }

        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.RETURN_INTERNAL_OS_FAULTS_POLL);

            // Note that there is no function bytes for a report internal OS faults poll

            return _buf.ToArray();
        }
        #endregion

    }

    public class MedMesReportInternalOSFaultsResponse : MedinaMessageResponse
    {
        private ErrorBits _errBits;           // Error bit mask

        public MedMesReportInternalOSFaultsResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet, ErrorBits errBits) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Report internal OS faults response";
            _messageIdent = "98";
            _errBits = errBits;
        }

        public ErrorBits ErrBits
        {
            get { return _errBits; }
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.RETURN_INTERNAL_OS_FAULTS_RESPONSE);

            _buf.Add(_errBits.GetSoftwareByte());
            _buf.Add(_errBits.GetHardwareByte());

            return _buf.ToArray();
        }

        #endregion
        
        public override string ToString()
        {
            return base.ToString() + "  Flags: " + _errBits.ToStringShort();
        }

    }

    public class MedMesAcknowledgeInternalOSFaultsPoll : MedinaMessagePoll
    {
        private ErrorBits _errBits;           // Error bit mask

        public MedMesAcknowledgeInternalOSFaultsPoll(int groupAddress, int outstationNumber, bool isAlternate, ErrorBits errBits)
            : base(groupAddress, outstationNumber, isAlternate)
        {
            _messageName = "Acknowledge internal OS faults poll";
            _messageIdent = "99";
            _errBits = errBits;
        }

        public ErrorBits ErrBits
        {
            get { return _errBits; }
        }

        #region Encode() and supporting functions

        public override byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.ACK_INTERNAL_OS_FAULTS_POLL);

            _buf.Add(_errBits.GetSoftwareByte());
            _buf.Add(_errBits.GetHardwareByte());

            return _buf.ToArray();
        }
        #endregion

        public override string ToString()
        {
            return base.ToString() + "  Flags: " + _errBits.ToStringShort();
        }

    }

    public class MedMesAcknowledgeInternalOSFaultsResponse : MedinaMessageResponse
    {
        public MedMesAcknowledgeInternalOSFaultsResponse(int groupAddress, int outstationNumber, bool isAlternate,
            bool osErrBitSet) :
            base(groupAddress, outstationNumber, isAlternate, osErrBitSet)
        {
            _messageName = "Acknowledge internal OS faults response";
            _messageIdent = "99";
        }

        #region Encode() and supporting functions

        public override Byte[] Encode()
        {
            base.EncodeMessageStart(MedinaMessageFirstChar.ACK_INTERNAL_OS_FAULTS_RESPONSE);

            return _buf.ToArray();
        }

        #endregion
    }

}
