using System;
using Support;

namespace Medina
{
    /// <summary>
    /// The constants part of MedinaMessage. Where Decode reads a function code from the embedded
    /// data, the same read is used here, so a message is encoded with the code it is decoded by.
    /// The codes marked "no code known" appear nowhere else in this code, so they have no value
    /// here: reading one throws, and the message that needs it cannot be encoded.
    /// </summary>
    public abstract partial class MedinaMessage
    {
        /// <summary>Bit that marks a reply to a field message set poll (no code known).</summary>
        public static int InboundMask { get { throw CodeNotKnown("InboundMask"); } }

        /// <summary>Marker before two byte analogue values (no code known).</summary>
        public static byte doubleWidthAnalogues { get { throw CodeNotKnown("doubleWidthAnalogues"); } }

        internal static NotSupportedException CodeNotKnown(string name)
        {
            return new NotSupportedException(name + ": the protocol code is not in the repository");
        }

        /// <summary>Parameter name given with the shopping list exceptions.</summary>
        public const string FOR_EXCEPTION = "shoppingList";

        /// <summary>Step from one analogue index to the next.</summary>
        protected const int oneAnalogue = 1;

        /// <summary>File names are sent with a 16 bit length.</summary>
        protected const bool All16BitCount = true;

        /// <summary>File transfer polls (no code known).</summary>
        protected static char TlnPoll { get { throw CodeNotKnown("TlnPoll"); } }

        /// <summary>File replies: the code Decode takes OS file responses under.</summary>
        protected static char TlnResp { get { return (char)(ConstantResources.ReadInt32(12887) + 5); } }

        // File transfer operations and the transfer kind, sent after TlnPoll (no codes known).
        protected static char MessFileReadPoll { get { throw CodeNotKnown("MessFileReadPoll"); } }
        protected static char MessFileWritePoll { get { throw CodeNotKnown("MessFileWritePoll"); } }
        protected static char MessFileReadBlockPoll { get { throw CodeNotKnown("MessFileReadBlockPoll"); } }
        protected static char MessFileWriteBlockPoll { get { throw CodeNotKnown("MessFileWriteBlockPoll"); } }
        protected static char MessFileReadBlockResponse { get { throw CodeNotKnown("MessFileReadBlockResponse"); } }
        protected static char MessFileClosePoll { get { throw CodeNotKnown("MessFileClosePoll"); } }
        protected static char MessFileDeletePoll { get { throw CodeNotKnown("MessFileDeletePoll"); } }
        protected static char MessFileAbortTransactionPoll { get { throw CodeNotKnown("MessFileAbortTransactionPoll"); } }
        protected static char MessFileCloseTransactionPoll { get { throw CodeNotKnown("MessFileCloseTransactionPoll"); } }
        protected static char MessFileFileError { get { throw CodeNotKnown("MessFileFileError"); } }
        protected static char FileFtp { get { throw CodeNotKnown("FileFtp"); } }
    }

    /// <summary>
    /// First characters of the messages that name them here; the codes Decode recognises the
    /// same messages by.
    /// </summary>
    public static class MedinaMessageFirstChar
    {
        public static char OS_ID_POLL { get { return (char)(ConstantResources.ReadInt32(13043) + 2); } }
        public static char OS_ID_RESPONSE { get { return (char)(ConstantResources.ReadInt32(12887) + 16); } }
        public static char OS_ID { get { return (char)ConstantResources.ReadInt32(13183); } }
        public static char RETURN_INTERNAL_OS_FAULTS_POLL { get { return (char)ConstantResources.ReadInt32(13015); } }
        public static char RETURN_INTERNAL_OS_FAULTS_RESPONSE { get { return (char)ConstantResources.ReadInt32(12871); } }
        public static char ACK_INTERNAL_OS_FAULTS_POLL { get { return (char)ConstantResources.ReadInt32(13011); } }
        public static char ACK_INTERNAL_OS_FAULTS_RESPONSE { get { return (char)ConstantResources.ReadInt32(12867); } }
        public static char GET_TIME_RESPONSE { get { return (char)(ConstantResources.ReadInt32(12887) + 13); } }
        public static char UTC_TIME_RESPONSE { get { return (char)(ConstantResources.ReadInt32(12887) + 13); } }
        public static char FILE_EXISTS_RESPONSE { get { return (char)(ConstantResources.ReadInt32(12887) + 5); } }
        public static char FILE_PURGE_DIAGS_RESPONSE { get { return (char)(ConstantResources.ReadInt32(12887) + 5); } }

        // Polls Decode does not read back (no codes known).
        public static char RESET_POLL { get { throw MedinaMessage.CodeNotKnown("RESET_POLL"); } }
        public static char GET_TIME_POLL { get { throw MedinaMessage.CodeNotKnown("GET_TIME_POLL"); } }
        public static char SET_TIME_POLL { get { throw MedinaMessage.CodeNotKnown("SET_TIME_POLL"); } }
        public static char UTC_TIME_POLL { get { throw MedinaMessage.CodeNotKnown("UTC_TIME_POLL"); } }
        public static char FILE_EXISTS_POLL { get { throw MedinaMessage.CodeNotKnown("FILE_EXISTS_POLL"); } }
        public static char FILE_PURGE_DIAGS { get { throw MedinaMessage.CodeNotKnown("FILE_PURGE_DIAGS"); } }
    }

    /// <summary>
    /// Codes of the C-Vs analogue read messages, as Decode reads them.
    /// </summary>
    public static class MessageConstants
    {
        /// <summary>Plain analogue read: the code Decode takes analogue input polls under.</summary>
        public static char AnalogueValuePointType { get { return (char)ConstantResources.ReadInt32(13035); } }

        /// <summary>Derived analogue read: the code Decode marks a reply as derived by.</summary>
        public static char CalcValuePointType { get { return (char)ConstantResources.ReadInt32(12927); } }

        /// <summary>The byte Decode expects first in an analogue input poll.</summary>
        public static int HeaderBytes { get { return ConstantResources.ReadInt32(13075); } }

        /// <summary>Idents of a plain and a derived C-Vs read, as the digital read poll has them.</summary>
        public static string Normal { get { return StringResources.ReadString(69737); } }
        public static string Derived { get { return StringResources.ReadString(69740); } }
    }
}
