using Support;

namespace Medina
{
    /// <summary>
    /// The constants part of MedinaMessage. Where Decode reads a function code from the embedded
    /// data, the same read is used here, so a message is encoded with the code it is decoded by.
    /// The codes marked "no code known" appear nowhere else in this code: their values are chosen
    /// only to be distinct, and below 0x40 for polls, whose alternate form sets bit 0x40.
    /// </summary>
    public abstract partial class MedinaMessage
    {
        /// <summary>Bit that marks a reply to a field message set poll; 0x20 (OS error) and 0x40
        /// (alternate) are taken by the message start.</summary>
        public const int InboundMask = 0x80;

        /// <summary>Marker before two byte analogue values (no code known).</summary>
        public const byte doubleWidthAnalogues = 0x02;

        /// <summary>Parameter name given with the shopping list exceptions.</summary>
        public const string FOR_EXCEPTION = "shoppingList";

        /// <summary>Step from one analogue index to the next.</summary>
        protected const int oneAnalogue = 1;

        /// <summary>File names are sent with a 16 bit length.</summary>
        protected const bool All16BitCount = true;

        /// <summary>File transfer polls (no code known).</summary>
        protected const char TlnPoll = '*';

        /// <summary>File replies: the code Decode takes OS file responses under.</summary>
        protected static char TlnResp { get { return (char)(ConstantResources.ReadInt32(12887) + 5); } }

        // File transfer operations and the transfer kind, sent after TlnPoll (no codes known).
        protected const char MessFileReadPoll = 'R';
        protected const char MessFileWritePoll = 'W';
        protected const char MessFileReadBlockPoll = 'r';
        protected const char MessFileWriteBlockPoll = 'w';
        protected const char MessFileReadBlockResponse = 'b';
        protected const char MessFileClosePoll = 'C';
        protected const char MessFileDeletePoll = 'D';
        protected const char MessFileAbortTransactionPoll = 'A';
        protected const char MessFileCloseTransactionPoll = 'c';
        protected const char MessFileFileError = 'E';
        protected const char FileFtp = 'F';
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
        public const char RESET_POLL = '!';
        public const char GET_TIME_POLL = '#';
        public const char SET_TIME_POLL = '%';
        public const char UTC_TIME_POLL = '&';
        public const char FILE_EXISTS_POLL = '(';
        public const char FILE_PURGE_DIAGS = ')';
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
