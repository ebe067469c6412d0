/*
 * Defines the shared base for Medina protocol messages, and turns raw frames into concrete message
 * objects and values back into bytes. Every message carries the same header state: group address,
 * outstation number, the alternate and OsErr flags, and a direction. The static Decode reads that
 * header from a byte array and branches on renrafenAgent: Master frames become response classes,
 * Slave frames become poll classes, and any other value is decoded as a command. It then branches
 * on the function code and hands the payload to private helpers or to static Get methods on the
 * derived classes; anything it cannot match becomes a MedMesDecodeError instead of null. For
 * encoding, derived classes implement Encode and fill the protected _buf through the Add helpers,
 * and the public readers and GetBytesAsHexString serve both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Reflection;
using log4net;
using Support;

namespace Medina
{
    public abstract partial class MedinaMessage
    {
        //build in max length for ASCII strings 250
        public const byte MaximumStringLength = 250;

        /// <summary>
        /// Being static, this one logger serves every message type. Decode writes a warning for
        /// each rejected or null input, a debug hex dump of each buffer that passes the length
        /// check, and an info entry with ToString of the message it returns from the main path.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This is the group address of the connection that the message is being communicated on.
        /// </summary>
        protected int _groupAddress;
        /// <summary>
        /// Decode fills this from a single header byte, so a decoded message always carries a value
        /// from 0 to 255 even though the property accepts any int.
        /// </summary>
        public int GroupAddress
        {
            get { return _groupAddress; }
            set { _groupAddress = value; }
        }

        /// <summary>
        /// This is the outstion number of the physical connection (actual RTU) that the message is being 
        /// communicated on.
        /// </summary>
        protected int _outstationNumber;
        /// <summary>
        /// As with GroupAddress, a decoded value comes from one header byte and lies between 0 and
        /// 255. Decode treats the pair of zero addresses specially on the Master and command paths.
        /// </summary>
        public int OutstationNumber
        {
            get { return _outstationNumber; }
            set { _outstationNumber = value; }
        }

        /// <summary>
        /// This flag indicates weather or not This message is an alternate (LLI 0x10)
        /// </summary>
        protected bool _isAlternate;
        /// <summary>
        /// Decode raises this from a flag bit in the function code or from a marker byte that
        /// selects the alternate header layout. ToString appends an extra text when it is true.
        /// </summary>
        public bool IsAlternate
        {
            get { return _isAlternate; }
            set { _isAlternate = value; }
        }

        /// <summary>
        /// This flag indicates weather or not This message has an OsErr modifier flag set
        /// </summary>
        protected bool _osErrBitSet;
        /// <summary>
        /// In Decode only the Master path and some command-path cases can raise this. The
        /// Slave-path poll constructors called there take no OsErr argument at all.
        /// </summary>
        public bool OsErrBitSet
        {
            get { return _osErrBitSet; }
            set { _osErrBitSet = value; }
        }

        /// <summary>
        /// The message direction - From Probe To RTU or From RTU to Probe
        /// </summary>
        protected MessageDirection _direction;
        /// <summary>
        /// ToString picks one of three texts from this value: one for Poll, one for Response, and a
        /// shared one for any other value.
        /// </summary>
        public MessageDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// A buffer to store the encoded message
        /// </summary>
        protected DoubleLinkedListArray<byte> _buf; //the encoded message

        /// <summary>
        /// The encoded first character of the message
        /// </summary>
        protected int _encodeFirstMesByte; //transmit first
        
        /// <summary>
        /// Implementations produce the wire bytes by filling _buf through the Add helpers below.
        /// Those helpers throw NullReferenceException while _buf is null, which is how Constructor
        /// leaves it, so an implementation must create _buf before its first Add call.
        /// </summary>
        public abstract byte[] Encode();
        /// <summary>
        /// The two overloads let a derived class begin encoding from either a character or a raw
        /// byte. What each one writes is defined by the derived class.
        /// </summary>
        protected abstract void EncodeMessageStart(char messageFirstCharacter);
        protected abstract void EncodeMessageStart(byte messageFirstCharacter);
        
        /// <summary>
        /// Constructor sets this once from GetType().Name, so it holds the concrete derived class
        /// name, which ToString prints first.
        /// </summary>
        protected string _messageName;
        public string MessageName { get { return _messageName; } }

        /// <summary>
        /// Constructor reads this from StringResources, and the base assigns the same text to every
        /// instance. ToString prints it beside the class name.
        /// </summary>
        protected string _messageIdent;
        public string MessageIdent { get { return _messageIdent; } }

        //Base constructor used by derived classes
        protected MedinaMessage() 
        {
            // Every overload forwards to the private Constructor. Here both addresses are zero,
            // both flags are false and the direction is Poll.
            this.Constructor(0, 0, false, false, MessageDirection.Poll);
        }
        /// <summary>
        /// Overloads that omit a flag pass false for it, and those that omit the direction pass
        /// MessageDirection.Poll. Direction therefore stays Poll unless an overload with a
        /// direction argument is used.
        /// </summary>
        protected MedinaMessage(int groupAddress, int outstationNumber)
        {
            this.Constructor(groupAddress, outstationNumber, false, false, MessageDirection.Poll);
        }
        protected MedinaMessage(int groupAddress, int outstationNumber, MessageDirection direction)
        {
            this.Constructor(groupAddress, outstationNumber, false, false, direction);
        }
        /// <summary>
        /// Only this overload and the last one accept osErrBitSet. Every other overload starts with
        /// the OsErr flag off.
        /// </summary>
        protected MedinaMessage(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet)
        {
            this.Constructor(groupAddress, outstationNumber, isAlternate, osErrBitSet, MessageDirection.Poll);
        }
        /// <summary>
        /// This overload takes the alternate flag and a direction but always starts with OsErr off.
        /// </summary>
        protected MedinaMessage(int groupAddress, int outstationNumber, bool isAlternate, MessageDirection direction)
        {
            this.Constructor(groupAddress, outstationNumber, isAlternate, false, direction);
        }
        protected MedinaMessage(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, MessageDirection direction)
        {
            this.Constructor(groupAddress, outstationNumber, isAlternate, osErrBitSet, direction);
        }
        /// <summary>
        /// All overloads share this initializer, and every field the base owns is assigned here. A
        /// new base field set here therefore reaches every overload with no further change.
        /// </summary>
        private void Constructor(int groupAddress, int outstationNumber, bool isAlternate, bool osErrBitSet, MessageDirection direction)
        {
            _groupAddress = groupAddress;
            _outstationNumber = outstationNumber;
            _isAlternate = isAlternate;
            _osErrBitSet = osErrBitSet;
            _direction = direction;
            // _buf stays null until an Encode implementation allocates it. Until then every Add
            // helper that checks _buf throws.
            _buf = null;
            _encodeFirstMesByte = ConstantResources.ReadInt32(12779);
            // GetType returns the runtime type of the object being built. Even though this runs
            // inside the base constructor, it yields the derived class name rather than
            // MedinaMessage.
            _messageName = this.GetType().Name; 
            _messageIdent = StringResources.ReadString(44597);

        }

        /// <summary>
        /// Builds a one-line description in a fixed order: name and ident, direction, group address
        /// and outstation number, then the optional alternate and OsErr texts. Decode uses it in
        /// every log entry it writes about a decoded message.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(StringResources.ReadString(44604), this._messageName, this._messageIdent);
            // Any direction other than Poll and Response falls to the final else. That includes an
            // integer cast to MessageDirection that matches no member.
            if (_direction == MessageDirection.Poll)
            {
                sb.Append(StringResources.ReadString(44625));
            }
            else if (_direction == MessageDirection.Response)
            {
                sb.Append(StringResources.ReadString(44632));
            }
            else
            {
                sb.Append(StringResources.ReadString(44643));
            }

            sb.AppendFormat(StringResources.ReadString(44670), this._groupAddress, this._outstationNumber);

            // The two flag texts are appended independently. A message with both flags shows both,
            // with the alternate text first.
            if (_isAlternate)
            {
                sb.Append(StringResources.ReadString(44691));
            }

            if (_osErrBitSet)
            {
                sb.Append(StringResources.ReadString(44700));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Default numbering makes None 0, Response 1 and Poll 2. Decode creates values by casting
        /// ConstantResources integers to this type and compares them by casting back to int.
        /// Reordering or renumbering these members therefore changes which command branch runs.
        /// </summary>
        private enum IdentificationMode
        {
            None,
            Response,
            Poll
        }
        /// <summary>
        /// Turns one received frame into a message object. A null buffer throws
        /// ArgumentNullException; a failed match returns a MedMesDecodeError holding the raw bytes,
        /// so the result is never null. rtu supplies shopping lists, analogue width and in-progress
        /// flags. It is dereferenced on several Master and Slave branches, so it must not be null
        /// when those branches can run. Exceptions from the byte readers and derived-class parsers
        /// are not caught here and reach the caller unchanged.
        /// </summary>
        public static MedinaMessage Decode(byte[] mb, MedinaAgentType renrafenAgent, Rtu rtu)
        {
            MedinaMessage returnMessage = null;
            int DecodedGroupAddress; //gp
            int DecodedOutstationNumber; //rtu
            int mesType; //function code
            int offset;
            // These starting values are replaced at the header reads below, before any branch uses
            // them. identificationMode keeps its starting value unless the command path assigns
            // it.
            bool alternate = ConstantResources.ReadInt32(12787) != 0; //lli 0x10
            bool osErr = ConstantResources.ReadInt32(12791) != 0; //lli 0x40
            IdentificationMode identificationMode = (IdentificationMode)ConstantResources.ReadInt32(12795);
            // This check runs before any indexing. The warning is logged first and then the
            // exception is thrown, so null input raises an exception while a short buffer below
            // returns an error object.
            if (mb == null)
            {
                log.Warn(StringResources.ReadString(44709));
                throw new ArgumentNullException(StringResources.ReadString(44798), StringResources.ReadString(44709));
            }
            // The fixed header positions read next must exist. A shorter buffer returns a decode
            // error without addresses instead of failing with an index exception.
            if (mb.Length < ConstantResources.ReadInt32(12799))
            {
                returnMessage = new MedMesDecodeError(mb, StringResources.ReadString(44803));
                log.Warn(StringResources.ReadString(44896) + returnMessage.ToString());
                return returnMessage;
            }

            // Header bytes widen to int, so both addresses and the function code are 0 to 255
            // here. mesType can still be masked further by the branches.
            DecodedGroupAddress = mb[ConstantResources.ReadInt32(12803)];
            DecodedOutstationNumber = mb[ConstantResources.ReadInt32(12807)];
            mesType = mb[ConstantResources.ReadInt32(12811)];
            // Both flags are reset here. From now on only the flag-bit tests and marker-byte
            // checks in the branches change them.
            alternate = ConstantResources.ReadInt32(12815) != 0;
            osErr = ConstantResources.ReadInt32(12819) != 0;

            // offset marks where the payload starts, and every payload length test below is
            // written as mb.Length minus offset. A change to the header layout means moving this
            // value and the marker-layout offsets together.
            offset = ConstantResources.ReadInt32(12823);
            // The hex dump string is built even when debug logging is off. The concatenation is
            // evaluated before log.Debug is called.
            log.Debug(StringResources.ReadString(44945) + Environment.NewLine + MedinaMessage.GetBytesAsHexString(mb));

            #region Code For Trasmissions from Unit Station To Probe - Response Messages
            // Master path: frames arriving from an outstation, decoded into response classes.
            if (renrafenAgent == MedinaAgentType.Master)
            {
                // On this path a reply with both address bytes zero is rejected. The command path
                // below instead uses the same pair to force an identification mode.
                if (DecodedGroupAddress == 0 && DecodedOutstationNumber == 0)
                {
                    returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45022));
                    log.Warn(StringResources.ReadString(44896) + returnMessage.ToString());
                    return returnMessage;
                }

                // A marker character at a header position selects an alternate layout. The
                // alternate flag is raised, the function code is re-read from another position and
                // the payload offset moves. This must run before the flag-bit test that follows,
                // so that test masks the relocated code.
                if (Convert.ToByte((char)ConstantResources.ReadInt32(12831)) == mb[ConstantResources.ReadInt32(12835)]) // for Illegal Message responces
                {
                    alternate = ConstantResources.ReadInt32(12839) != 0;
                    mesType = mb[ConstantResources.ReadInt32(12843)];
                    offset = ConstantResources.ReadInt32(12847);
                }

                // When the flag bit is present, osErr is raised and the bit is cleared from
                // mesType. Every comparison and switch below then sees the bare function code,
                // whether or not the flag was sent.
                if ((mesType & ConstantResources.ReadInt32(12851)) != 0)
                {
                    osErr = ConstantResources.ReadInt32(12855) != 0;
                    mesType &= ConstantResources.ReadInt32(12859);
                }

                // Function codes are first split by ranges, then matched exactly or by a switch on
                // the difference from a base constant. Each case label is therefore an offset from
                // that base, not a raw code. A code that matches nothing leaves returnMessage null
                // for the fallback at the end.
                if (mesType <= ConstantResources.ReadInt32(12863))
                {
                    if (mesType == ConstantResources.ReadInt32(12867))
                    {
                        #region AcknowledgeInternalOSFaults Response & IllegalMessage
                        // This reply must be header only; a single payload byte turns it into a
                        // decode error. An osErr-flagged reply is still decoded normally and only
                        // noted at debug level.
                        if (mb.Length == offset)
                        {
                            if (osErr)
                            {
                                log.Debug(StringResources.ReadString(45385));
                            }
                            returnMessage = new MedMesAcknowledgeInternalOSFaultsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                        }
                        else
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45539));
                        #endregion
                    }
                    else if (mesType == ConstantResources.ReadInt32(12871))
                    {
                        #region ReportInternalOSFaults Response & IllegalMessage
                        ErrorBits errorBits;
                        // The payload must have exactly the constant length. The byte at offset
                        // and the byte at offset plus a constant become the ErrorBits; any other
                        // length is a decode error.
                        if (ConstantResources.ReadInt32(12891) == mb.Length - offset)
                        {
                            if (osErr)
                            {
                                log.Debug(StringResources.ReadString(45168));
                            }
                            errorBits = new ErrorBits(mb[offset], mb[offset + ConstantResources.ReadInt32(12895)]);
                            returnMessage = new MedMesReportInternalOSFaultsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, errorBits);
                        }
                        else
                        {
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45322));
                        }
                        #endregion
                    }
                    else
                    {
                        switch (mesType - ConstantResources.ReadInt32(12875))
                        {
                            #region Responce to Error
                            // The error response gets no payload check, so any trailing bytes are
                            // accepted and ignored.
                            case 0:
                                {
                                    returnMessage = new MedMesErrorResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                    break;
                                }
                            #endregion
                            #region SetAnalogueRecording
                            // A header-only reply looks the same for both request kinds, so the
                            // class is chosen from rtu.AnalogueLimitsBeingSent. That flag must
                            // describe the request last sent to this outstation for the right
                            // class to be built.
                            case 3:
                                if (mb.Length == offset)
                                {
                                    if( rtu.AnalogueLimitsBeingSent)
                                        returnMessage = new MedMesAlertBigSetAnalogueLevelsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                    else 
                                        returnMessage = new MedMesAlertBigSetAnalogueRecordingResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                }
                                else
                                    returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45978));
                                break;
                            #endregion
                            #region Alerts
                            case 4:
                                // AlertResponse does all payload parsing, including the choice
                                // between big alerts, big acknowledgement and standard alerts.
                                returnMessage = AlertResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu);
                                break;
                            #endregion
                            #region IPDialIn
                            case 6:
                                // IpDialInResponse covers the empty write acknowledgement, the
                                // endpoint list and the configuration reply. For an unknown type
                                // byte it returns null, which the fallback below turns into an
                                // error.
                                returnMessage = IpDialInResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                                break;
                            #endregion
                        }
                    }
                }
                else if (mesType == ConstantResources.ReadInt32(12879))
                {
                    #region RtuControl & IllegalMessage
                    // The shopping lists and analogue width come from rtu. RtuControl picks the
                    // list from an index byte in the payload and requires the payload to be
                    // consumed exactly.
                    returnMessage = RtuControl(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu.ShoppingLists, rtu.AnalogueWidth); //check for illegal message in here
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(12883))
                {
                    #region Trends
                    // TrendResponse returns null for sub-commands it does not build, and Decode
                    // reports those through the final fallback.
                    returnMessage = TrendResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu);
                    #endregion
                }
                else
                {
                    // A second switch on the difference from a base constant handles the higher
                    // function codes. The cases appear out of numeric order, but each ends in
                    // break and none depends on another.
                    switch (mesType - ConstantResources.ReadInt32(12887))
                    {
                        #region OSIdentification & IllegalMessage
                        // The identification reply must be header only, like the termination reply
                        // and the fault acknowledgement reply.
                        case 16:
                            {
                                if (mb.Length == offset)
                                {
                                    returnMessage = new MedMesOSIdentificationResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                }
                                else
                                    returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45105));
                                break;
                            }
                        #endregion
                        #region OSFile Responses
                        case 5:
                            // OSFileResponse also needs rtu because several file replies share a
                            // payload length. They are told apart only by rtu's in-progress flags.
                            returnMessage = OSFileResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu);
                            break;
                        #endregion
                        #region PulseCounterWrite
                        case 7:
                            // MedMesPulseCounterWriteResponse.GetPointNum reads the point number
                            // from the payload, starting at offset.
                            returnMessage = new MedMesPulseCounterWriteResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, MedMesPulseCounterWriteResponse.GetPointNum(mb, offset));
                            break;
                        #endregion
                        #region ReadDigitalInputs &  IllegalMessage
                        // Two function codes share one parser. The boolean arguments compare
                        // mesType with a constant, so GetDigitals and the constructor can tell
                        // which variant arrived. Points are matched against
                        // rtu.DigitalShoppingList.
                        case 0:
                        case 23:
                            {
                                DoubleLinkedListArray<DigitalPoint> digitals = MedMesCVsReadDigitalInputsResponse.GetDigitals(rtu.DigitalShoppingList, mb, offset, mesType == ConstantResources.ReadInt32(12899));
                                returnMessage = new MedMesCVsReadDigitalInputsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, rtu.DigitalShoppingList, digitals.ToArray(), mesType == ConstantResources.ReadInt32(12903));
                                break;
                            }
                        #endregion
                        #region ReadPulseCounterInputs  PulseCounter3Bytes / PulseCounter4Bytes & IllegalMessage
                        // Same pattern as the digital case: one parser serves two codes, and a
                        // comparison of mesType tells the variants apart. Values are matched
                        // against rtu.PulseCounterShoppingList.
                        case 2:
                        case 24:
                            {
                                DoubleLinkedListArray<PulseCounterPoint> pcs = MedMesCVsReadPulseCounterInputsResponse.GetCounters(rtu.PulseCounterShoppingList, mb, offset, mesType == ConstantResources.ReadInt32(12907));
                                returnMessage = new MedMesCVsReadPulseCounterInputsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, rtu.PulseCounterShoppingList, pcs.ToArray(), mesType == ConstantResources.ReadInt32(12911));
                                break;
                            }
                        #endregion
                        #region ReadAnalogueInputs AnalogueFloat & AnalogueUInt16 & IllegalMessage
                        // Analogue values are decoded against rtu.AnalogueShoppingList and
                        // rtu.AnalogueWidth. They are then copied one by one into a PointArray
                        // sized to the decoded count, which is the type the response constructor
                        // takes.
                        case 4:
                        case 25:
                            {
                                DoubleLinkedListArray<AnaloguePoint> anas = MedMesCVsReadAnalogueInputsResponse.GetAnalogues(rtu.AnalogueShoppingList, rtu.AnalogueWidth, mb, offset, mesType == ConstantResources.ReadInt32(12915));
                                PointArray<AnaloguePoint> pa = new PointArray<AnaloguePoint>(anas.Count);
                                // The copy is index-based, with start and step from
                                // ConstantResources. Any index the loop skips keeps the PointArray
                                // default.
                                for (int i = ConstantResources.ReadInt32(12919); i < anas.Count; i += ConstantResources.ReadInt32(12923)) pa[i] = anas[i];
                                returnMessage = new MedMesCVsReadAnalogueInputsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, rtu.AnalogueShoppingList, pa, rtu.AnalogueWidth, mesType == ConstantResources.ReadInt32(12927));
                                break;
                            }
                        #endregion
                        #region Big ReadAnalogueInputs
                        case 1:
                            // BigAnalogueResponse checks a marker in the first payload byte and
                            // reads a mode byte. The mode decides whether points come from the
                            // frame itself or from the shopping list.
                            returnMessage = BigAnalogueResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu);
                            break;
                        #endregion
                        #region ValueSet
                        case 21:
                            // Accepted with any payload; no bytes after the header are examined.
                            returnMessage = new MedMesValueSetResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                            break;
                        #endregion
                        #region OperationalState & IllegalMessage
                        case 14:
                            {
                                // DecodeOperationalStateResponse returns null when its two marker
                                // bytes do not match. The fallback at the end turns that null into
                                // a decode error.
                                returnMessage = DecodeOperationalStateResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                                break;
                            }
                        #endregion
                        #region Time & Acknowledge
                        // The reply class is chosen purely by payload length. An empty payload
                        // gives a header-only reply, and three fixed lengths give a time-set
                        // acknowledgement, a time reading and a time set with a seconds count. Any
                        // other length is a decode error.
                        case 13:
                            {
                                if (mb.Length == offset)
                                {
                                    returnMessage = new HeaderOnlyResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                }
                                else if (mb.Length - offset == ConstantResources.ReadInt32(12931))
                                {
                                    // For this length the payload must begin with two specific
                                    // characters; the length alone is not enough.
                                    if (mb[offset] == Convert.ToByte((char)ConstantResources.ReadInt32(12935)) && mb[offset + ConstantResources.ReadInt32(12939)] == Convert.ToByte((char)ConstantResources.ReadInt32(12943)))
                                    {
                                        returnMessage = new TimeSetAckResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                    }
                                    else
                                        returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45602));
                                }
                                else if (mb.Length - offset == ConstantResources.ReadInt32(12947))
                                {
                                    // GetTime reads three bytes starting at offset and throws if
                                    // they run past the buffer.
                                    Time time = GetTime(mb, offset);
                                    returnMessage = new TimeResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, time);
                                }
                                else if (mb.Length - offset == ConstantResources.ReadInt32(12951))
                                {
                                    if (mb[offset] == Convert.ToByte((char)ConstantResources.ReadInt32(12955)) && mb[offset + ConstantResources.ReadInt32(12959)] == Convert.ToByte((char)ConstantResources.ReadInt32(12963)))
                                    {
                                        // The seconds count is an unsigned 32-bit little-endian
                                        // value following the two marker bytes. A constant is
                                        // added to it before it is applied to the epoch.
                                        uint seconds = GetUInt32LittleEndian(mb, offset + ConstantResources.ReadInt32(12967));
                                        seconds += (uint)ConstantResources.ReadInt32(12971);
                                        // new DateTime takes year, month and day in that order, so
                                        // the three lookups give an epoch date at midnight.
                                        // AddSeconds adds the adjusted count to give the value
                                        // stored in TimeSetResponse.
                                        DateTime epoch = new DateTime(ConstantResources.ReadInt32(12975), ConstantResources.ReadInt32(12979), ConstantResources.ReadInt32(12983));
                                        DateTime setTime = epoch.AddSeconds(seconds);
                                        returnMessage = new TimeSetResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, setTime);
                                    }
                                    else
                                        returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45727));
                                }
                                else
                                    returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45852));
                                break;
                            }
                        #endregion
                        #region String Read & Write
                        case 18:
                            // StringResponse returns null when a short payload has the wrong
                            // marker or a payload is below its minimum length. Both cases reach
                            // the generic error.
                            returnMessage = StringResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                            break;
                        #endregion
                        #region Termination & IllegalMessage
                        case 17:
                            {
                                // The termination reply must be header only; any payload byte
                                // makes it a decode error.
                                if (mb.Length - offset == 0)
                                {
                                    returnMessage = new MedMesTerminationResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                }
                                else
                                    returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(45915));
                                break;
                            }
                        #endregion
                        #region Acknowledge & ScaledValue
                        // One code carries two replies. An empty payload is a plain
                        // acknowledgement; a non-empty one is a scaled value taken from the first
                        // payload byte only, and any further bytes are ignored.
                        case 8:
                            {
                                if (mb.Length - offset == 0)
                                {
                                    returnMessage = new AckResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                                }
                                else
                                    returnMessage = new ScaledValueResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb[offset]);
                                break;
                            }
                        #endregion
                        // Offsets not listed leave returnMessage null for the fallback.
                        default: break;
                    }
                }
            }

            #endregion

            #region Code For Trasmissions from Probe To Unit Station - Poll Messages
            else if (renrafenAgent == MedinaAgentType.Slave)
            {
                //for Illegal Message responces
                if ((mesType & ConstantResources.ReadInt32(12991)) != 0)
                {
                    // On this path only the alternate flag is taken from the function code. There
                    // is no marker-byte layout switch and no OsErr bit, and the polls built here
                    // take no OsErr value.
                    alternate = ConstantResources.ReadInt32(12995) != 0;
                    mesType &= ConstantResources.ReadInt32(12999);
                }
                // Nested range tests narrow the function code before the exact matches. A code
                // inside a range that equals none of its constants leaves returnMessage null.
                if (mesType <= ConstantResources.ReadInt32(13003))
                {
                    if (mesType <= ConstantResources.ReadInt32(13007))
                    {
                        if (mesType == ConstantResources.ReadInt32(13011))
                        {
                            #region AcknowledgeInternalOSFaults Poll
                            // A fault-acknowledge poll must carry exactly the constant number of
                            // payload bytes. Two of those bytes become the ErrorBits being
                            // acknowledged.
                            if (ConstantResources.ReadInt32(13051) == mb.Length - offset)
                            {
                                ErrorBits errorBits = new ErrorBits(mb[offset], mb[offset + ConstantResources.ReadInt32(13047)]);
                                returnMessage = new MedMesAcknowledgeInternalOSFaultsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, errorBits);
                            }
                            else
                                returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46096));
                            #endregion
                        }
                        else if (mesType == ConstantResources.ReadInt32(13015))
                        {
                            #region ReportInternalOSFaults Poll
                            // The report poll carries no data, so any payload makes it a decode
                            // error.
                            if (mb.Length - offset == 0)
                            {
                                returnMessage = new MedMesReportInternalOSFaultsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate);
                            }
                            else
                                returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46041));
                            #endregion
                        }
                    }
                    else if (mesType == ConstantResources.ReadInt32(13019))
                    {
                        #region Configuration Poll
                        // IPDialInConfigureCommand parses the configuration poll. It returns null
                        // for an empty payload or an unknown mode byte.
                        returnMessage = IPDialInConfigureCommand(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                        #endregion
                    }
                    else if (mesType == ConstantResources.ReadInt32(13023))
                    {
                        #region Point List Poll
                        // CVsPoll takes the list number from the first payload byte and attaches
                        // one range built from constants.
                        returnMessage = CVsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                        #endregion
                    }
                }
                else if (mesType <= ConstantResources.ReadInt32(13027))
                {
                    if (mesType == ConstantResources.ReadInt32(13031))
                    {
                        #region ReadDigitalInputs Poll
                        // The list starts empty. If the buffer is too short to hold a range it
                        // stays empty and the poll is still returned. The length test uses the
                        // whole buffer length, not the length after offset.
                        ShoppingList sl = new ShoppingList();
                        if (mb.Length > ConstantResources.ReadInt32(13055))
                        {
                            // The first and last point numbers are single payload bytes, so this
                            // form can only name points 0 to 255.
                            PointRange pr = new PointRange(PointType.Digital, mb[offset], mb[offset + ConstantResources.ReadInt32(13063)], ConstantResources.ReadInt32(13067) != 0);
                            sl.PointRanges.Add(pr);
                        }
                        returnMessage = new MedMesCVsReadDigitalInputsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, sl, ConstantResources.ReadInt32(13071) != 0);
                        #endregion
                    }
                    else if (mesType == ConstantResources.ReadInt32(13035))
                    {
                        #region ReadAnalogueInputs Float Poll & UInt16 Poll
                        // Both the buffer length and a marker in the first payload byte must
                        // match. Otherwise nothing is built and the fallback error is used.
                        if (mb.Length > offset + ConstantResources.ReadInt32(13079) && mb[offset] == ConstantResources.ReadInt32(13075))
                        {
                            // The byte after the marker selects the request form. Two accepted
                            // values mean a contiguous range and two others mean an explicit list
                            // of point ids. The constructor's boolean records which value of each
                            // pair was seen.
                            byte read = mb[offset + ConstantResources.ReadInt32(13079)];
                            if (read == ConstantResources.ReadInt32(13083) || read == ConstantResources.ReadInt32(13087))
                            {
                                ShoppingList sl = new ShoppingList();
                                PointRange pr = new PointRange(PointType.Analogue, mb[offset + ConstantResources.ReadInt32(13095)], mb[offset + ConstantResources.ReadInt32(13099)], ConstantResources.ReadInt32(13103) != 0);
                                sl.PointRanges.Add(pr);
                                returnMessage = new MedMesBigCVsReadAnalogueInputsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, read == ConstantResources.ReadInt32(13107), sl);
                            }
                            else if ((read == ConstantResources.ReadInt32(13111)) || (read == ConstantResources.ReadInt32(13115)))
                            {
                                // Ids are single bytes collected from a fixed start to the end of
                                // the buffer at a constant stride. The frame length, not a count
                                // field, sets how many ids there are.
                                List<byte> Ids = new List<byte>();
                                for (int i = offset + ConstantResources.ReadInt32(13119); i < mb.Length; i += ConstantResources.ReadInt32(13123))
                                {
                                    Ids.Add(mb[i]);
                                }
                                returnMessage = new MedMesBigCVsReadAnalogueInputsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, read == ConstantResources.ReadInt32(13127), Ids.ToArray());
                            }
                        }
                        #endregion
                    }
                }
                else if (mesType == ConstantResources.ReadInt32(13039))
                {
                    #region snapshot & rtuctrl
                    returnMessage = RtuControlPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu);
                    #endregion
                }
                else
                {
                    // As on the Master path, this is a switch on the difference from a base
                    // constant. Offsets not listed fall through to the fallback error.
                    switch (mesType - ConstantResources.ReadInt32(13043))
                    {
                        #region OSIdentification Poll
                        case 2:
                            // The identification poll must be header only; any payload produces a
                            // decode error.
                            if (mb.Length - offset == 0)
                            {
                                returnMessage = new MedMesOSIdentificationPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate);
                            }
                            else
                                returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46041));
                            break;
                        #endregion
                        #region OperationalState Poll
                        case 0:
                            // DecodeOperationalStatePoll checks its own length and marker bytes,
                            // and returns null when they fail.
                            returnMessage = DecodeOperationalStatePoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset);
                            break;
                        #endregion
                        #region TermiationPoll
                        case 3:
                            // The termination poll must also be header only.
                            if (mb.Length - offset == 0)
                            {
                                returnMessage = new MedMesTerminationPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate);
                            }
                            else
                                returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46151));
                            break;
                        #endregion
                        default: break;
                    }
                }
            }
            #endregion

            #region Code For Trasmissions from Probe Unit Station - Commands
            else
            {
                // Every renrafenAgent value other than Master and Slave is decoded here. A marker
                // character at a header position switches to the alternate layout, and the
                // alternate flag, payload offset, function code and identification mode are
                // replaced together.
                if (Convert.ToByte((char)ConstantResources.ReadInt32(13131)) == mb[ConstantResources.ReadInt32(13135)])
                {
                    alternate = ConstantResources.ReadInt32(13139) != 0;
                    offset = ConstantResources.ReadInt32(13143);
                    mesType = mb[ConstantResources.ReadInt32(13147)];
                    identificationMode = (IdentificationMode)ConstantResources.ReadInt32(13151);
                }

                // Each command matches either of two function-code values. Unlike the other paths,
                // no flag bit is masked off first, so the branches below test those bits on the
                // raw code to pick the variant.
                if (mesType == ConstantResources.ReadInt32(13183) || mesType == ConstantResources.ReadInt32(13211))
                {
                    #region OSIdentification Command
                    // An all-zero address replaces whatever identification mode has been set so
                    // far.
                    if (DecodedGroupAddress == 0 && DecodedOutstationNumber == 0)
                    {
                        identificationMode = (IdentificationMode)ConstantResources.ReadInt32(13215);
                    }
                    // Identification carries no payload. With any data it is a decode error,
                    // whatever the mode.
                    if (mb.Length - offset == 0)
                    {
                        // The mode chooses the class. One constant mode builds a response with
                        // OsErr from a flag bit of the code; another builds a poll with the
                        // alternate flag from a flag bit. Any other mode builds a plain
                        // MedMesOSIdentification.
                        if (ConstantResources.ReadInt32(13219) == (int)identificationMode)
                        {
                            if ((mesType & ConstantResources.ReadInt32(13223)) != 0)
                            {
                                osErr = ConstantResources.ReadInt32(13227) != 0;
                            }
                            returnMessage = new MedMesOSIdentificationResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                        }
                        else if (ConstantResources.ReadInt32(13231) == (int)identificationMode)
                        {
                            if ((mesType & ConstantResources.ReadInt32(13235)) != 0)
                            {
                                alternate = ConstantResources.ReadInt32(13239) != 0;
                            }
                            returnMessage = new MedMesOSIdentificationPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate);
                        }
                        else
                            returnMessage = new MedMesOSIdentification(DecodedGroupAddress, DecodedOutstationNumber);
                    }
                    else
                        returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46206));
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(13167) || mesType == ConstantResources.ReadInt32(13195))
                {
                    #region ReportInternalOSFaults Command
                    // Two layouts, chosen by payload length. An empty payload is the poll,
                    // accepted unless the mode equals a rejected constant. An exact length carries
                    // ErrorBits and is the response, rejected if a flag bit is set in the raw
                    // code. Any other length is an error.
                    if (mb.Length - offset == 0)
                    {
                        if (ConstantResources.ReadInt32(13243) != (int)identificationMode)
                        {
                            if ((mesType & ConstantResources.ReadInt32(13247)) != 0)
                            {
                                alternate = ConstantResources.ReadInt32(13251) != 0;
                            }
                            returnMessage = new MedMesReportInternalOSFaultsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate);
                        }
                        else
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46285));
                    }
                    else if (ConstantResources.ReadInt32(13255) == mb.Length - offset)
                    {
                        if ((mesType & ConstantResources.ReadInt32(13259)) != 0)
                        {
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46445));
                        }
                        else
                        {
                            ErrorBits errorBits = new ErrorBits(mb[offset], mb[offset + ConstantResources.ReadInt32(13267)]);
                            // The response's OsErr comes from a constant, not from the function
                            // code.
                            returnMessage = new MedMesReportInternalOSFaultsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, ConstantResources.ReadInt32(13271) != 0, errorBits);
                        }
                    }
                    else
                        returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46560));
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(13163) || mesType == ConstantResources.ReadInt32(13191))
                {
                    #region AcknowledgeInternalOSFaults Command
                    // This mirrors the report command with the two lengths swapped. The exact
                    // length is the poll carrying ErrorBits, and the empty payload is the
                    // response. Each form has its own flag-bit and mode checks.
                    if (ConstantResources.ReadInt32(13275) == mb.Length - offset)
                    {
                        if (ConstantResources.ReadInt32(13279) != (int)identificationMode)
                        {
                            if ((mesType & ConstantResources.ReadInt32(13283)) != 0)
                            {
                                alternate = ConstantResources.ReadInt32(13287) != 0;
                            }
                            ErrorBits errorBits = new ErrorBits(mb[offset], mb[offset + ConstantResources.ReadInt32(13291)]);
                            returnMessage = new MedMesAcknowledgeInternalOSFaultsPoll(DecodedGroupAddress, DecodedOutstationNumber, alternate, errorBits);
                        }
                        else
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46639));
                    }
                    else if (mb.Length - offset == 0)
                    {
                        if ((mesType & ConstantResources.ReadInt32(13295)) != 0)
                        {
                            returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46799));
                        }
                        else
                            returnMessage = new MedMesAcknowledgeInternalOSFaultsResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, ConstantResources.ReadInt32(13303) != 0);
                    }
                    else
                        returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46914));
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(13179) || mesType == ConstantResources.ReadInt32(13207))
                {
                    #region RtuControlSet
                    returnMessage = RtuControlSet(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, rtu, identificationMode);
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(13171) || mesType == ConstantResources.ReadInt32(13199))
                {
                    #region Error Response
                    // The error response takes its OsErr flag from a bit of the raw function code.
                    // Payload bytes are not inspected.
                    if ((mesType & ConstantResources.ReadInt32(13307)) != 0)
                    {
                        osErr = ConstantResources.ReadInt32(13311) != 0;
                    }
                    returnMessage = new MedMesErrorResponse(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr);
                    #endregion
                }
                else if (mesType == ConstantResources.ReadInt32(13175) || mesType == ConstantResources.ReadInt32(13203))
                {
                    #region RtuConfiguration Command
                    returnMessage = RtuConfigureCommand(DecodedGroupAddress, DecodedOutstationNumber, alternate, osErr, mb, offset, identificationMode);
                    #endregion
                }
            }
            #endregion

            // Every branch that leaves returnMessage null ends here, whether the code matched
            // nothing or a helper returned null. Decode then returns a MedMesDecodeError naming
            // the agent type instead of null.
            if (returnMessage == null)
            {
                returnMessage = new MedMesDecodeError(DecodedGroupAddress, DecodedOutstationNumber, mb, StringResources.ReadString(46993) + renrafenAgent.ToString());
            }
            // Logged at info level for each message reaching this point, including decode errors
            // built inside the branches.
            log.Info(StringResources.ReadString(44896) + returnMessage.ToString());
            return returnMessage;
        }

        /// <summary>
        /// Builds the file-system and file-transfer replies. The first payload byte must be one of
        /// two markers. The first selects format, size or erase by a sub-command byte. The second
        /// selects by payload length and then by rtu's InFileRead, InFileWrite, InFileDelete and
        /// InFileExists flags. In each length group InFileRead is tested first, so a read in
        /// progress takes precedence over every other reading of the bytes.
        /// </summary>
        private static MedinaMessage OSFileResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu)
        {
            // An empty payload cannot hold the marker byte, so it is rejected before any indexing.
            if (buffer.Length <= offset)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(47056));
            }
            if (buffer[offset] != Convert.ToByte((char)ConstantResources.ReadInt32(13315)) && buffer[offset] != Convert.ToByte((char)ConstantResources.ReadInt32(13319)))
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(47167));
            }
            FileStatus statusByte;
            byte fileCommand = buffer[offset];
            // The sub-command byte after the marker picks the file-system reply. The length test
            // just below makes sure the first byte read after the marker exists.
            if (fileCommand == ConstantResources.ReadInt32(13323))
            {
                if (buffer.Length <= offset + ConstantResources.ReadInt32(13331))
                {
                    return new MedMesDecodeError(buffer, StringResources.ReadString(47264));
                }
                if (buffer[offset + ConstantResources.ReadInt32(13331)] == Convert.ToByte((char)ConstantResources.ReadInt32(13335)))
                {
                    return new MedMesFilesystemFormatResponse(groupAddress, outstationNumber, alternate, osErr);
                }
                if (buffer[offset + ConstantResources.ReadInt32(13339)] == Convert.ToByte((char)ConstantResources.ReadInt32(13343)))
                {
                    // Size reply layout: a length byte, that many bytes of UTF-8 text, then two
                    // 64-bit totals placed after the text. With a length byte of 5, both totals
                    // are read five bytes later than with empty text. BitConverter.ToUInt64 uses
                    // host byte order and throws if fewer than eight bytes remain.
                    int dummyLength = buffer[offset + ConstantResources.ReadInt32(13347)];
                    string dummyText = Encoding.UTF8.GetString(buffer, offset + ConstantResources.ReadInt32(13351), dummyLength);
                    ulong total = BitConverter.ToUInt64(buffer, offset + ConstantResources.ReadInt32(13355) + dummyLength);
                    ulong free = BitConverter.ToUInt64(buffer, offset + ConstantResources.ReadInt32(13359) + dummyLength + ConstantResources.ReadInt32(13363));
                    return new MedMesFilesystemSizeResponse(groupAddress, outstationNumber, alternate, osErr, dummyText, total, free);
                }
                if (buffer[offset + ConstantResources.ReadInt32(13367)] == Convert.ToByte((char)ConstantResources.ReadInt32(13371)))
                {
                    return new MedMesFilesystemEraseResponse(groupAddress, outstationNumber, alternate, osErr);
                }
                // The sub-command byte after the first marker matched none of the three replies.
                return new MedMesDecodeError(buffer, StringResources.ReadString(47264));
            }
            // Only this command byte continues to the length-based decoding below; any other value
            // is a decode error.
            if (fileCommand != ConstantResources.ReadInt32(13327))
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(47841));
            }

            // From here the reply type depends on the exact payload length. Each length group
            // below returns, so at most one applies.
            if (ConstantResources.ReadInt32(13375) == buffer.Length - offset)
            {
                return new MedMesFileAcknowledgeResponse(groupAddress, outstationNumber, alternate, osErr);
            }
            // In this group one status byte decides the reply, tested in this order: block read,
            // block write with the status inside a range, delete, exists, then a purge status
            // value. Anything else is a decode error.
            if (ConstantResources.ReadInt32(13379) == buffer.Length - offset)
            {
                byte status = buffer[offset + ConstantResources.ReadInt32(13383)];
                if (rtu.InFileRead)
                {
                    return new MedMesFileReadBlockResponse(groupAddress, outstationNumber, alternate, osErr, GetSubArray(buffer, offset + ConstantResources.ReadInt32(13387), ConstantResources.ReadInt32(13391)));
                }
                if (rtu.InFileWrite && status >= ConstantResources.ReadInt32(13395) && status <= ConstantResources.ReadInt32(13399))
                {
                    // The write status is rebased by subtracting the constant, so the response
                    // stores it relative to the range start.
                    status = (byte)(status - ConstantResources.ReadInt32(13403));
                    return new MedMesFileWriteBlockResponse(groupAddress, outstationNumber, alternate, osErr, status);
                }
                if (rtu.InFileDelete)
                {
                    return new MedMesFileDeleteResponse(groupAddress, outstationNumber, alternate, osErr, MedMesFileDeleteResponse.CheckResponseDeleted(buffer, offset + ConstantResources.ReadInt32(13407)));
                }
                if (rtu.InFileExists)
                {
                    return new MedMesFileExistsResponse(groupAddress, outstationNumber, alternate, osErr, MedMesFileExistsResponse.CheckResponse(buffer, offset + ConstantResources.ReadInt32(13411)));
                }
                if (status == ConstantResources.ReadInt32(13415))
                {
                    return new MedMesFilePurgeAllDiagsResponse(groupAddress, outstationNumber, alternate, osErr);
                }
                return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(47309));
            }
            if (ConstantResources.ReadInt32(13419) == buffer.Length - offset)
            {
                if (rtu.InFileRead)
                {
                    return new MedMesFileReadBlockResponse(groupAddress, outstationNumber, alternate, osErr, GetSubArray(buffer, offset + ConstantResources.ReadInt32(13423), ConstantResources.ReadInt32(13427)));
                }
                // The command byte is re-read from a later position and mapped to a FileStatus.
                // One value maps directly, and four more go through a switch on the difference
                // from a base. Any other byte is a decode error, raised before the 16-bit value is
                // read.
                fileCommand = buffer[offset + ConstantResources.ReadInt32(13431)];
                if (fileCommand == ConstantResources.ReadInt32(13435))
                {
                    statusByte = (FileStatus)ConstantResources.ReadInt32(13447);
                }
                else
                {
                    switch (fileCommand - ConstantResources.ReadInt32(13439))
                    {
                        case 0:
                            statusByte = (FileStatus)ConstantResources.ReadInt32(13451);
                            break;
                        case 1:
                            statusByte = (FileStatus)ConstantResources.ReadInt32(13459);
                            break;
                        case 5:
                            statusByte = (FileStatus)ConstantResources.ReadInt32(13455);
                            break;
                        case 4:
                            statusByte = (FileStatus)ConstantResources.ReadInt32(13443);
                            break;
                        default:
                            return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(47521));
                    }
                }
                // The 16-bit value is read little-endian from a fixed position in the payload.
                return new MedMesFileWriteResponse(groupAddress, outstationNumber, alternate, osErr, GetUInt16LittleEndian(buffer, offset + ConstantResources.ReadInt32(13463)), statusByte);
            }
            if (ConstantResources.ReadInt32(13467) == buffer.Length - offset)
            {
                if (rtu.InFileRead)
                {
                    return new MedMesFileReadBlockResponse(groupAddress, outstationNumber, alternate, osErr, GetSubArray(buffer, offset + ConstantResources.ReadInt32(13471), ConstantResources.ReadInt32(13475)));
                }
                // Read reply: a 16-bit and a 32-bit little-endian value. If a read is already in
                // progress, the same bytes are treated as a data block instead.
                return new MedMesFileReadResponse(groupAddress, outstationNumber, alternate, osErr, GetUInt16LittleEndian(buffer, offset + ConstantResources.ReadInt32(13479)), GetUInt32LittleEndian(buffer, offset + ConstantResources.ReadInt32(13483)));
            }
            // Lengths not matched above are accepted only during a file read. They become a block
            // running from a fixed header to the end of the payload.
            if (rtu.InFileRead)
            {
                return new MedMesFileReadBlockResponse(groupAddress, outstationNumber, alternate, osErr, GetSubArray(buffer, offset + ConstantResources.ReadInt32(13487), buffer.Length - offset - ConstantResources.ReadInt32(13491)));
            }
            return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(47703));
        }

        /// <summary>
        /// The first payload byte must be a marker, and the mode byte from GetMode chooses one of
        /// four decodings. Two parse the point list carried in the frame, one as integers and one
        /// as floats. The other two decode against rtu.AnalogueShoppingList. Each constructor's
        /// flag comes from its own constant.
        /// </summary>
        private static MedinaMessage BigAnalogueResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu)
        {
            if (buffer[offset] == Convert.ToByte((char)ConstantResources.ReadInt32(13495)))
            {
                byte mode = MedMesBigCVsReadAnalogueInputsResponse.GetMode(buffer, offset);
                switch (mode - ConstantResources.ReadInt32(13499))
                {
                    case 0:
                        DoubleLinkedListArray<AnaloguePoint> anas = MedMesBigCVsReadAnalogueInputsResponse.GetAnalogues(buffer, offset, rtu);
                        return new MedMesBigCVsReadAnalogueInputsResponse(groupAddress, outstationNumber, alternate, osErr, anas.ToArray(), ConstantResources.ReadInt32(13503) != 0);
                    case 1:
                        DoubleLinkedListArray<AnaloguePoint> a2s = MedMesBigCVsReadAnalogueInputsResponse.GetAnalogues(rtu.AnalogueShoppingList, buffer, offset, ConstantResources.ReadInt32(13507) != 0);
                        return new MedMesBigCVsReadAnalogueInputsResponse(groupAddress, outstationNumber, alternate, osErr, rtu.AnalogueShoppingList, a2s.ToArray(), ConstantResources.ReadInt32(13511) != 0);
                    case 2:
                        DoubleLinkedListArray<AnaloguePoint> af = MedMesBigCVsReadAnalogueInputsResponse.GetAnaloguesFloat(buffer, offset, rtu);
                        return new MedMesBigCVsReadAnalogueInputsResponse(groupAddress, outstationNumber, alternate, osErr, af.ToArray(), ConstantResources.ReadInt32(13515) != 0);
                    case 3:
                        DoubleLinkedListArray<AnaloguePoint> a2f = MedMesBigCVsReadAnalogueInputsResponse.GetAnalogues(rtu.AnalogueShoppingList, buffer, offset, ConstantResources.ReadInt32(13519) != 0);
                        return new MedMesBigCVsReadAnalogueInputsResponse(groupAddress, outstationNumber, alternate, osErr, rtu.AnalogueShoppingList, a2f.ToArray(), ConstantResources.ReadInt32(13523) != 0);
                    default:
                        return new MedMesDecodeError(buffer, StringResources.ReadString(47884));
                }
            }
            return new MedMesDecodeError(buffer, StringResources.ReadString(47939));
        }

        /// <summary>
        /// Decodes the reply to a shopping-list poll. The first payload byte names the list, whose
        /// point ranges are then walked in order, each consuming bytes. Digitals are bits packed in
        /// 16-bit little-endian words. Analogues are 16-bit big-endian values. Pulse counters are a
        /// 16-bit or 32-bit big-endian value, chosen by a flag in their first byte. The payload
        /// must be consumed exactly.
        /// </summary>
        private static MedinaMessage RtuControl(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, ShoppingList[] shoppingLists, AnaloguePointWidth requestedAnalogueWidth)
        {

            // Despite its name, this holds the shopping-list index taken from the first payload
            // byte. It is reported in the result and in the error texts.
            int length;
            ShoppingListValues slv = null;

            //check que is long enough to contain some data
            if (buffer.Length <= offset)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(48050));
            }

            //check our list does not contain a mode flag - which is erroniouse - we're expecting the mode to be just the index into the shopping list
            if ((buffer[offset] & ConstantResources.ReadInt32(13527)) != 0)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(48135));
            }

            //decode index
            if (buffer[offset] >= ConstantResources.ReadInt32(13531) && buffer[offset] <= ConstantResources.ReadInt32(13535))
            {
                length = buffer[offset] - ConstantResources.ReadInt32(13539);
                // The rebased index must address an existing slot, and that slot must hold a list
                // with points. Otherwise the error names the index.
                if (length >= shoppingLists.Length)
                {
                    return new MedMesDecodeError(buffer, StringResources.ReadString(48248) + length + StringResources.ReadString(48301));
                }
                if (shoppingLists[length] == null || !shoppingLists[length].ContainsPoints)
                {
                    return new MedMesDecodeError(buffer, StringResources.ReadString(48248) + length + StringResources.ReadString(48334));
                }
            }
            else
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(48367) + buffer[offset]);
            }

            //get the shopping list values we'll be populating and returning
            slv = new ShoppingListValues(shoppingLists[length]);

            // p is the read cursor, starting after the index byte. Every range advances it, and
            // the final check compares it with the buffer length.
            int p = offset + ConstantResources.ReadInt32(13543);
            //parse the rest of the message for points
            foreach (PointRange pr in shoppingLists[length].PointRanges)
            {
                PointType pt = pr.PointType;
                switch (pt)
                {
                    #region Digitals
                    case PointType.Digital:
                        // The start index goes through integer division and then multiplication,
                        // which drops any remainder. Points below FirstIndex in the first word are
                        // still created, because the inner test only bounds i + j by LastIndex.
                        for (int i = pr.FirstIndex / ConstantResources.ReadInt32(13547) * ConstantResources.ReadInt32(13551); i <= pr.LastIndex; i += ConstantResources.ReadInt32(13603))
                        {

                            // Each word needs two bytes at p. This check turns a short frame into
                            // a decode error that reports the buffer length, instead of letting
                            // GetUInt16LittleEndian throw.
                            if (buffer.Length <= p + ConstantResources.ReadInt32(13555))
                            {
                                return new MedMesDecodeError(buffer, StringResources.ReadString(48480) + buffer.Length.ToString());
                            }

                            UInt16 bytevals = GetUInt16LittleEndian(buffer, p);
                            p += ConstantResources.ReadInt32(13559);

                            // Each bit position in the word becomes one point while i + j stays
                            // within LastIndex. The value is the masked bit, and the word shifts
                            // only when a point is made, so leftover bits in the last word are
                            // discarded.
                            for (int j = ConstantResources.ReadInt32(13563); j < ConstantResources.ReadInt32(13599); j += ConstantResources.ReadInt32(13595))
                            {
                                if (i + j <= pr.LastIndex)
                                {
                                    DigitalPoint d = new DigitalPoint(i + j, ConstantResources.ReadInt32(13567) != 0, "", "", "", ConstantResources.ReadInt32(13571), (PointNature)ConstantResources.ReadInt32(13575), PointDirection.unassigned);
                                    d.Value = ((bytevals & ConstantResources.ReadInt32(13583)) == ConstantResources.ReadInt32(13587));
                                    bytevals >>= ConstantResources.ReadInt32(13591);
                                    slv.Points.Add(d);
                                }
                            }
                        }
                        break;
                    #endregion
                    #region Analogues
                    case PointType.Analogue:
                        // Analogue values are raw 16-bit big-endian numbers.
                        // requestedAnalogueWidth is only recorded on the point and does not change
                        // how many bytes are read.
                        for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(13631))
                        {
                            if (buffer.Length <= p + ConstantResources.ReadInt32(13607))
                            {
                                return new MedMesDecodeError(buffer, StringResources.ReadString(48480) + buffer.Length.ToString());
                            }
                            UInt16 bytevals = GetUInt16BigEndian(buffer, p);
                            p += ConstantResources.ReadInt32(13611);
                            AnaloguePoint a = new AnaloguePoint(i, ConstantResources.ReadInt32(13615) != 0, "", "", "", requestedAnalogueWidth, ConstantResources.ReadInt32(13619), (PointNature)ConstantResources.ReadInt32(13623), PointDirection.unassigned);
                            a.Value = bytevals;
                            slv.Points.Add(a);
                        }
                        break;
                    #endregion
                    #region PulseCounters
                    case PointType.PulseCounter:
                        for (int i = pr.FirstIndex; i <= pr.LastIndex; i += ConstantResources.ReadInt32(13671))
                        {
                            // The first byte is needed to know the counter width, so it is checked
                            // before the flag test.
                            if (buffer.Length <= p)
                            {
                                return new MedMesDecodeError(buffer, StringResources.ReadString(48480) + buffer.Length.ToString());
                            }
                            UInt32 vals;
                            // A flag bit in the first byte selects the short form. The bit is
                            // cleared in the caller's array itself before the 16-bit read, so
                            // after this runs the buffer passed to Decode no longer shows the
                            // flag.
                            if ((buffer[p] & ConstantResources.ReadInt32(13635)) != 0)
                            {
                                if (buffer.Length <= p + ConstantResources.ReadInt32(13639))
                                {
                                    return new MedMesDecodeError(buffer, StringResources.ReadString(48480) + buffer.Length.ToString());
                                }
                                buffer[p] = (byte)(buffer[p] & ConstantResources.ReadInt32(13643));
                                vals = GetUInt16BigEndian(buffer, p);
                                p += ConstantResources.ReadInt32(13647);
                            }
                            else
                            {
                                // Without the flag the counter is a 32-bit big-endian value, which
                                // needs its own length check.
                                if (buffer.Length <= p + ConstantResources.ReadInt32(13651))
                                {
                                    return new MedMesDecodeError(buffer, StringResources.ReadString(48480) + buffer.Length.ToString());
                                }
                                vals = GetUInt32BigEndian(buffer, p);
                                p += ConstantResources.ReadInt32(13655);
                            }
                            PulseCounterPoint pc = new PulseCounterPoint(i, ConstantResources.ReadInt32(13659) != 0, "", "", "", ConstantResources.ReadInt32(13663), (PointNature)ConstantResources.ReadInt32(13667));
                            pc.Value = vals;
                            slv.Points.Add(pc);
                        }
                        break;
                    #endregion
                    // A range of any other point type cannot be decoded, so the whole reply fails
                    // with an error naming the list index.
                    default:
                        return new MedMesDecodeError(buffer, StringResources.ReadString(48626) + length.ToString());
                }
            }
            // Bytes left over after the last range make the reply invalid. The error states how
            // many remain and the total buffer length.
            if (buffer.Length != p)
            {
                return new MedMesDecodeError(buffer, string.Concat(StringResources.ReadString(48743), (buffer.Length - p).ToString(), StringResources.ReadString(48800), buffer.Length.ToString(), StringResources.ReadString(48871)));
            }
            // The result carries the list index so values can be matched to the list that was
            // polled.
            return new PointValuesResponse(groupAddress, outstationNumber, alternate, osErr, length, slv);
        }

        // The layouts of the snapshot and control polls and of the configure command, which only
        // an outstation or a line monitor decodes, are not known here. Null makes Decode report
        // them as not recognised, as the other helpers do.
        private static MedinaMessage RtuControlPoll(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu)
        {
            return null;
        }

        private static MedinaMessage RtuControlSet(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu, IdentificationMode identificationMode)
        {
            return null;
        }

        private static MedinaMessage RtuConfigureCommand(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, IdentificationMode identificationMode)
        {
            return null;
        }

        /// <summary>
        /// Accepts only a payload whose first two bytes match constants, then reads the state from
        /// the bytes after them. Any mismatch returns null, which Decode reports as unrecognised.
        /// </summary>
        private static MedinaMessage DecodeOperationalStateResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            if (buffer[offset] == ConstantResources.ReadInt32(13699))
            {
                if (buffer[offset + ConstantResources.ReadInt32(13703)] == ConstantResources.ReadInt32(13707))
                {
                    OperationalState state = MedMesOperationalStateResponse.GetOperationalState(buffer, offset + ConstantResources.ReadInt32(13711));
                    return new MedMesOperationalStateResponse(groupAddress, outstationNumber, alternate, osErr, state);
                }
            }
            return null;
        }

        /// <summary>
        /// After the two marker bytes are confirmed present and matching, the state starts at a
        /// default. An optional following byte equal to one of two constants replaces it; any other
        /// byte keeps the default.
        /// </summary>
        private static MedinaMessage DecodeOperationalStatePoll(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            if (buffer.Length > offset + ConstantResources.ReadInt32(13719) && buffer[offset] == ConstantResources.ReadInt32(13715) && buffer[offset + ConstantResources.ReadInt32(13719)] == ConstantResources.ReadInt32(13723))
            {
                OperationalState state = (OperationalState)ConstantResources.ReadInt32(13727);
                if (buffer.Length > offset + ConstantResources.ReadInt32(13731))
                {
                    if (buffer[offset + ConstantResources.ReadInt32(13735)] == ConstantResources.ReadInt32(13739))
                    {
                        state = (OperationalState)ConstantResources.ReadInt32(13743);
                    }
                    else if (buffer[offset + ConstantResources.ReadInt32(13747)] == ConstantResources.ReadInt32(13751))
                    {
                        state = (OperationalState)ConstantResources.ReadInt32(13755);
                    }
                }
                return new OperationalStateWritePoll(groupAddress, outstationNumber, alternate, state);
            }
            return null;
        }

        /// <summary>
        /// The poll carries no explicit range: the single PointRange is built entirely from
        /// constants. The list number is the first payload byte rebased by a constant.
        /// </summary>
        private static MedinaMessage CVsPoll(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            if (buffer.Length > ConstantResources.ReadInt32(13759))
            {
                ShoppingList sl = new ShoppingList();
                PointRange pr = new PointRange((PointType)ConstantResources.ReadInt32(13763), ConstantResources.ReadInt32(13767), ConstantResources.ReadInt32(13771), ConstantResources.ReadInt32(13775) != 0);
                sl.PointRanges.Add(pr);
                return new PointListPoll(groupAddress, outstationNumber, alternate, buffer[offset] - ConstantResources.ReadInt32(13779), sl, ConstantResources.ReadInt32(13783) != 0);
            }
            return null;
        }

        /// <summary>
        /// An empty payload means the write was acknowledged. Otherwise the type byte chooses
        /// between an endpoint list, whose total length must match exactly, and a configuration
        /// reply with a minimum length and an optional trailing byte block. Any other type returns
        /// null.
        /// </summary>
        private static MedinaMessage IpDialInResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            // Length is below offset only when the frame is shorter than the header layout that
            // offset assumes.
            if (buffer.Length < offset)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(48886));
            }
            if (buffer.Length == offset)
            {
                return new MedMesIpDialInWriteResponse(groupAddress, outstationNumber, alternate, osErr);
            }
            byte ipType = buffer[offset];
            if (ipType == ConstantResources.ReadInt32(13787))
            {
                if (buffer.Length <= offset + ConstantResources.ReadInt32(13827))
                {
                    return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(49091));
                }
                int count = buffer[offset + ConstantResources.ReadInt32(13831)];
                // The buffer length must equal offset plus fixed header and trailer sizes plus
                // count times the size of one endpoint. A frame holding one endpoint more or fewer
                // than count announces is rejected, and the message gives both numbers.
                if (buffer.Length == offset + ConstantResources.ReadInt32(13835) + count * ConstantResources.ReadInt32(13839) + ConstantResources.ReadInt32(13843))
                {
                    List<IPEndPoint> endPoints = new List<IPEndPoint>();
                    for (int i = ConstantResources.ReadInt32(13847); i < count; i += ConstantResources.ReadInt32(13863))
                    {
                        // Each endpoint is read at the same stride used in the length check.
                        // GetIPEndPoint throws if an address and port would run past the buffer.
                        endPoints.Add(GetIPEndPoint(buffer, offset + ConstantResources.ReadInt32(13851) + i * ConstantResources.ReadInt32(13855) + ConstantResources.ReadInt32(13859)));
                    }
                    return new MedMesIpDialInReadResponse(groupAddress, outstationNumber, alternate, osErr, endPoints);
                }
                return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(49216) + count + StringResources.ReadString(49267) + buffer.Length + StringResources.ReadString(49088));
            }
            if (ipType == ConstantResources.ReadInt32(13791))
            {
                if (buffer.Length - offset >= ConstantResources.ReadInt32(13795))
                {
                    byte[] iPB = null;
                    // Bytes beyond a fixed size are passed on as a raw array. When there are none,
                    // iPB stays null.
                    if (buffer.Length - offset > ConstantResources.ReadInt32(13799))
                    {
                        iPB = GetSubArray(buffer, offset + ConstantResources.ReadInt32(13803), buffer.Length - (offset + ConstantResources.ReadInt32(13807)));
                    }
                    // Two single bytes and two big-endian 16-bit values are read from fixed
                    // positions after the type byte.
                    return new MedMesConfigurationResponse(groupAddress, outstationNumber, alternate, osErr, buffer[offset + ConstantResources.ReadInt32(13811)], buffer[offset + ConstantResources.ReadInt32(13815)], GetUInt16BigEndian(buffer, offset + ConstantResources.ReadInt32(13819)), GetUInt16BigEndian(buffer, offset + ConstantResources.ReadInt32(13823)), iPB);
                }
                return new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(48997) + buffer.Length + StringResources.ReadString(49088));
            }
            return null;
        }

        /// <summary>
        /// Only one exact mode byte yields a configuration poll. An empty payload or any other mode
        /// returns null, which Decode reports as unrecognised.
        /// </summary>
        private static MedinaMessage IPDialInConfigureCommand(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            if (buffer.Length < offset)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(48886));
            }
            if (buffer.Length == offset)
            {
                return null;
            }
            System.Byte mode = buffer[offset];
            if (mode == ConstantResources.ReadInt32(13891)) 
            {
                return new MedMesConfigurationPoll(groupAddress, outstationNumber, ConstantResources.ReadInt32(13895) != 0, ConstantResources.ReadInt32(13899) != 0);
            }
            return null;
        }

        /// <summary>
        /// Two payload layouts. An exact short length starting with a marker byte is a string-write
        /// acknowledgement carrying the string number. A payload of at least a minimum length is a
        /// string read, whose 16-bit little-endian length field must equal the number of bytes that
        /// follow. For example, a declared length of 5 needs the fixed header plus exactly 5 bytes;
        /// one extra byte gives the mismatch error.
        /// </summary>
        private static MedinaMessage StringResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset)
        {
            MedinaMessage returnMessage = null;
            if (buffer.Length - offset == ConstantResources.ReadInt32(13903))
            {
                if (buffer[offset] == Convert.ToByte((char)ConstantResources.ReadInt32(13907)))
                {
                    byte stringNumber = buffer[offset + ConstantResources.ReadInt32(13911)];
                    returnMessage = new MedMesStringWriteResponse(groupAddress, outstationNumber, alternate, osErr, stringNumber);
                }
            }
            else if (buffer.Length - offset >= ConstantResources.ReadInt32(13915))
            {
                byte stringNumber = buffer[offset + ConstantResources.ReadInt32(13919)];
                UInt16 length = GetUInt16LittleEndian(buffer, offset + ConstantResources.ReadInt32(13923));
                if (buffer.Length - offset == ConstantResources.ReadInt32(13927) + length) 
                {
                    StringBuilder sb = new StringBuilder();
                    for (int index = offset + ConstantResources.ReadInt32(13931); index < buffer.Length; index += ConstantResources.ReadInt32(13935)) 
                    {
                        // Each byte becomes the char with the same code, 0 to 255, with no text
                        // decoding. Multi-byte encodings are therefore not reassembled into single
                        // characters.
                        sb.Append(Convert.ToChar(buffer[index]));
                    }
                    returnMessage = new MedMesStringReadResponse(groupAddress, outstationNumber, alternate, osErr, stringNumber, sb.ToString());
                } 
                else 
                {
                    returnMessage = new MedMesDecodeError(groupAddress, outstationNumber, buffer, StringResources.ReadString(49342) + length + StringResources.ReadString(49463) + (buffer.Length - offset - ConstantResources.ReadInt32(13959)));
                }
            }
            return returnMessage;
        }

        /// <summary>
        /// The command byte, rebased by a constant, picks acknowledge, create, delete, info or big
        /// read. Four offsets return null, and other bytes are compared directly with two more
        /// constants for the trend list and the plain read. Unknown commands and point types that
        /// match neither branch return null for Decode's fallback.
        /// </summary>
        private static MedinaMessage TrendResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu)
        {
            if (buffer.Length <= offset)
            {
                return new MedMesDecodeError(buffer, StringResources.ReadString(49498));
            }
            byte trendCommand = buffer[offset];
            switch (trendCommand - ConstantResources.ReadInt32(13963))
            {
                case 0:
                    return new MedMesTrendAcknowledgeResponse(groupAddress, outstationNumber, alternate, osErr);
                case 2:
                    return new MedMesTrendCreateResponse(groupAddress, outstationNumber, alternate, osErr);
                case 3:
                    return new MedMesTrendDeleteResponse(groupAddress, outstationNumber, alternate, osErr);
                case 8:
                    {
                        // The identifier is read first and passed to GetTrendInfo, so info
                        // decoding depends on the identifier's fields.
                        TrendIdentifier id = MedMesTrendInfoResponse.GetId(buffer, offset);
                        Trend trend = MedMesTrendInfoResponse.GetTrendInfo(buffer, offset, rtu, id);
                        return new MedMesTrendInfoResponse(groupAddress, outstationNumber, alternate, osErr, id, trend);
                    }
                case 1:
                    {
                        MedMesTrendBigReadResponse.GetTrendBigDataWidth(buffer, offset);
                        TrendIdentifier id = MedMesTrendBigReadResponse.GetTrendBigIdentifier(buffer, offset);
                        DateTime nextTime = MedMesTrendBigReadResponse.GetTrendBigDateNextTime(buffer, offset);
                        // The point type taken from the identifier decides between analogue and
                        // counter data. A type matching neither returns null.
                        TrendPointType pointType = id.PointType;
                        if ((int)pointType == ConstantResources.ReadInt32(13987))
                        {
                            // The width starts at a constant and is passed by ref, so the parser
                            // can replace it before it is stored in the response.
                            TrendWidthType width = (TrendWidthType)(byte)ConstantResources.ReadInt32(13995);
                            TrendDataEntry<AnalogueValue>[] analogueData = MedMesTrendBigReadResponse.GetTrendBigDataAnalogueValue(buffer, offset, rtu, ref width);
                            return new MedMesTrendBigReadResponse(groupAddress, outstationNumber, alternate, osErr, id, analogueData, nextTime, width);
                        }
                        if ((int)pointType == ConstantResources.ReadInt32(13991))
                        {
                            TrendDataEntry<uint>[] counterData = MedMesTrendBigReadResponse.GetTrendBigData32(buffer, offset, rtu);
                            return new MedMesTrendBigReadResponse(groupAddress, outstationNumber, alternate, osErr, id, counterData, nextTime);
                        }
                        return null;
                    }
                case 4:
                case 5:
                case 6:
                case 7:
                    return null;
                default:
                    if (trendCommand == ConstantResources.ReadInt32(13967))
                    {
                        // count starts at a constant and is updated by GetTrendList through ref
                        // before it is stored in the response.
                        ushort count = (ushort)ConstantResources.ReadInt32(13975);
                        Trend[] trends = MedMesTrendListResponse.GetTrendList(buffer, offset, rtu, ref count);
                        return new MedMesTrendListResponse(groupAddress, outstationNumber, alternate, osErr, count, trends);
                    }
                    if (trendCommand == ConstantResources.ReadInt32(13971))
                    {
                        // The plain read decodes the identifier and next time first, then picks
                        // short analogue or 32-bit counter entries by point type.
                        TrendIdentifier id = MedMesTrendReadResponse.GetTrendIdentifier(buffer, offset);
                        DateTime nextTime = MedMesTrendReadResponse.GetTrendDateNextTime(buffer, offset);
                        TrendPointType pointType = id.PointType;
                        if ((int)pointType == ConstantResources.ReadInt32(13979))
                        {
                            TrendDataEntry<short>[] analogueData = MedMesTrendReadResponse.GetTrendDataAnalogue(buffer, offset, rtu);
                            return new MedMesTrendReadResponse(groupAddress, outstationNumber, alternate, osErr, id, analogueData, nextTime);
                        }
                        if ((int)pointType == ConstantResources.ReadInt32(13983))
                        {
                            TrendDataEntry<uint>[] counterData = MedMesTrendReadResponse.GetTrendDataCounter(buffer, offset, rtu);
                            return new MedMesTrendReadResponse(groupAddress, outstationNumber, alternate, osErr, id, counterData, nextTime);
                        }
                    }
                    return null;
            }
        }

        /// <summary>
        /// The first payload byte picks the big-alert read, the big-alert acknowledgement, or, for
        /// any other value, the standard alert read. The standard read parses from offset,
        /// including that first byte. The out parameters return flags and a number that each
        /// response keeps.
        /// </summary>
        private static MedinaMessage AlertResponse(int groupAddress, int outstationNumber, bool alternate, bool osErr, byte[] buffer, int offset, Rtu rtu)
        {
            bool firstFlag, secondFlag, thirdFlag;
            ushort number;
            if (buffer[offset] == ConstantResources.ReadInt32(13999))
            {
                // Big alerts are parsed from a position past the selector byte, and three values
                // come back through the out arguments.
                AlertBig[] bigAlerts = MedMesAlertBigReadResponse.GetAlerts(buffer, offset + ConstantResources.ReadInt32(14003), out secondFlag, out number, out thirdFlag);
                return new MedMesAlertBigReadResponse(groupAddress, outstationNumber, alternate, osErr, bigAlerts, secondFlag, number, thirdFlag);
            }
            if (buffer[offset] == ConstantResources.ReadInt32(14007))
            {
                // The acknowledgement flag is true when the byte after the selector is greater
                // than a constant.
                return new MedMesAlertBigAcknowledgeResponse(groupAddress, outstationNumber, alternate, osErr, buffer[offset + ConstantResources.ReadInt32(14011)] > ConstantResources.ReadInt32(14015));
            }
            Alert[] alerts = MedMesAlertReadResponse.GetAlerts(buffer, offset, out firstFlag, out secondFlag, out number, out thirdFlag);
            return new MedMesAlertReadResponse(groupAddress, outstationNumber, alternate, osErr, alerts, firstFlag, secondFlag, number, thirdFlag);
        }

    #region Point Reading

        /// <summary>
        /// Gets a short from a byte array
        /// </summary>
        /// <param name="buf">The byte array that we want to aquire our word from</param>
        /// <param name="offset">the offset into the array</param>
        /// <returns>a short</returns>
        public static UInt16 GetUInt16LittleEndian(byte[] buf, int offset) 
        {
            // These readers throw ArgumentOutOfRangeException instead of returning an error.
            // Decode does not catch it, so a frame that passes a branch's own checks but is too
            // short here surfaces as an exception to Decode's caller.
            if (buf.Length <= offset + ConstantResources.ReadInt32(14019)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(49609) + buf.Length.ToString() + StringResources.ReadString(49736) 
			  + offset.ToString());
            }
            // The first byte is the low part; the second is shifted by a constant and added. The
            // cast to UInt16 keeps the low 16 bits of the sum.
            return (UInt16)(buf[offset] + (buf[offset + ConstantResources.ReadInt32(14023)]<<ConstantResources.ReadInt32(14027)));
        }  

        /// <summary>
        /// Same two-byte bounds check as the little-endian reader, but the first byte is shifted up
        /// and the second added unshifted, the reverse order.
        /// </summary>
        public static UInt16 GetUInt16BigEndian(byte[] buf, int offset) 
        {
            if (buf.Length <= offset + ConstantResources.ReadInt32(14031)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(49777) + buf.Length.ToString() + StringResources.ReadString(49736) 
			  + offset.ToString());
            }
            return (UInt16)((buf[offset]<<ConstantResources.ReadInt32(14035)) + buf[offset + ConstantResources.ReadInt32(14039)]);
        }

        /// <summary>
        /// Four bytes are combined with the first as the lowest part. Each later byte is cast to
        /// UInt32 before its shift, so the shifts and sum run in unsigned arithmetic.
        /// </summary>
        public static UInt32 GetUInt32LittleEndian(byte[] buf, int offset) 
        {
            if (buf.Length <= offset + ConstantResources.ReadInt32(14043)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(49898) + buf.Length.ToString() + StringResources.ReadString(49736)
			  + offset.ToString());
            }
            return buf[offset] + ((UInt32)buf[offset + ConstantResources.ReadInt32(14047)]<<ConstantResources.ReadInt32(14051)) +
				((UInt32)buf[offset + ConstantResources.ReadInt32(14055)]<<ConstantResources.ReadInt32(14059)) +
				((UInt32)buf[offset + ConstantResources.ReadInt32(14063)]<<ConstantResources.ReadInt32(14067));
        }

        /// <summary>
        /// Big-endian counterpart: the first byte gets the largest shift and the last is added
        /// unshifted.
        /// </summary>
        public static UInt32 GetUInt32BigEndian(byte[] buf, int offset) 
        {
            if (buf.Length <= offset + ConstantResources.ReadInt32(14071)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(49898) + buf.Length.ToString() + StringResources.ReadString(49736)
			  + offset.ToString());
            }
            return ((UInt32)buf[offset]<<ConstantResources.ReadInt32(14075)) + ((UInt32)buf[offset + ConstantResources.ReadInt32(14079)]<<ConstantResources.ReadInt32(14083)) +
				((UInt32)buf[offset + ConstantResources.ReadInt32(14087)]<<ConstantResources.ReadInt32(14091)) + buf[offset + ConstantResources.ReadInt32(14095)];
        }

        /// <summary>
        /// Reorders only when the host byte order differs from the data's. The test is true for
        /// big-endian data on a little-endian host and for little-endian data on a big-endian host.
        /// In that case four bytes are copied into a new array in the order set by
        /// ConstantResources before conversion. Callers must make sure four bytes exist from
        /// offset; otherwise the indexing or BitConverter.ToSingle throws.
        /// </summary>
        public static float GetFloatEndian(byte[] buf, int offset, bool dataInBigEndian) 
        {
            if (BitConverter.IsLittleEndian == dataInBigEndian) 
            {
                byte[] reorderedBuf = new byte[ConstantResources.ReadInt32(14099)];
                reorderedBuf[ConstantResources.ReadInt32(14103)] = buf[offset];
                reorderedBuf[ConstantResources.ReadInt32(14107)] = buf[offset + ConstantResources.ReadInt32(14111)];
                reorderedBuf[ConstantResources.ReadInt32(14115)] = buf[offset + ConstantResources.ReadInt32(14119)];
                reorderedBuf[ConstantResources.ReadInt32(14123)] = buf[offset + ConstantResources.ReadInt32(14127)];
                return BitConverter.ToSingle(reorderedBuf, ConstantResources.ReadInt32(14131));
            } 
            else 
            {
                // Host and data byte order already match, so the bytes are converted where they
                // lie.
                return BitConverter.ToSingle(buf, offset);
            }

        }

        /// <summary>
        /// Decodes one analogue reading into a point. One width value gives a plain two-byte value
        /// with both range flags false. Other widths take range flags and value bits from the first
        /// byte, add the second byte, and may scale the result. A copy of the raw bytes is kept on
        /// the point as RawData.
        /// </summary>
        public static AnaloguePoint GetAnalogue(byte[] buf, int offset, int pointIndex, AnaloguePointWidth width, bool derived) 
        {

            // Throws rather than returning an error, so callers must make sure the frame holds the
            // bytes at and after offset.
            if (offset + ConstantResources.ReadInt32(14135) >= buf.Length) 
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(49997), StringResources.ReadString(50010) + offset.ToString() + StringResources.ReadString(50121) + buf.Length.ToString());
            }

            // derived is turned into 0 or 1 and compared with a constant to give the point's
            // derived flag.
            AnaloguePoint a = new AnaloguePoint(pointIndex, (derived ? 1 : 0) == ConstantResources.ReadInt32(14139), "", "", "", width, ConstantResources.ReadInt32(14143), (PointNature)ConstantResources.ReadInt32(14147), PointDirection.unassigned);
            if((int)width == ConstantResources.ReadInt32(14155)){
                a.UnderRange = ConstantResources.ReadInt32(14159) != 0;
                a.OverRange = ConstantResources.ReadInt32(14163) != 0;
                a.Value = (UInt16)((buf[offset]<<ConstantResources.ReadInt32(14167)) + buf[offset + ConstantResources.ReadInt32(14171)]);
            } else {
                // The over-range flag comes from masked bits of the first byte. The under-range
                // flag starts from a constant and is recomputed only for the one width tested
                // below.
                a.OverRange = (uint)(buf[offset] & ConstantResources.ReadInt32(14175)) > (uint)ConstantResources.ReadInt32(14179);
                a.UnderRange = ConstantResources.ReadInt32(14183) != 0;
                ushort uShort = (ushort)ConstantResources.ReadInt32(14187);
                // For that width, another bit of the first byte can replace the starting value of
                // uShort before the remaining bits are added, and the under-range flag is read
                // from the first byte.
                if ((int)width == ConstantResources.ReadInt32(14191)) {
                    if ((buf[offset] & ConstantResources.ReadInt32(14195)) != 0) {
                        uShort = (ushort)ConstantResources.ReadInt32(14199);
                    }
                    a.UnderRange = (uint)(buf[offset] & ConstantResources.ReadInt32(14203)) > (uint)ConstantResources.ReadInt32(14207);
                }
                // The masked bits of the first byte are shifted up and the second byte added. The
                // compound additions on ushort drop any carry beyond 16 bits.
                uShort += (ushort)((buf[offset] & ConstantResources.ReadInt32(14211))<<ConstantResources.ReadInt32(14215));
                uShort += buf[offset + ConstantResources.ReadInt32(14219)];
                // When a scale bit is set, the value is multiplied by a constant. The cast back to
                // ushort keeps only the low 16 bits of the product.
                if ((buf[offset] & ConstantResources.ReadInt32(14223)) != 0) {
                    uShort = (ushort)(ConstantResources.ReadInt32(14227) * uShort);
                }
                a.Value = uShort;
            }

			//for debug
			byte[] tbuf = new byte[ConstantResources.ReadInt32(14231)];
            // The copy is made for every width and holds the undecoded bytes at offset alongside
            // the decoded value.
            Buffer.BlockCopy(buf, offset, tbuf, ConstantResources.ReadInt32(14235), ConstantResources.ReadInt32(14239));
            a.RawData = tbuf;

            return a;
        }

        /// <summary>
        /// Checks bounds, builds a point with a constant width and flags, and stores a copy of the
        /// raw bytes as RawData.
        /// </summary>
        public static AnaloguePoint GetBigAnalogue(byte[] buf, int offset, int pointIndex)
        {
            if (offset + ConstantResources.ReadInt32(14243) >= buf.Length)
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(49997), StringResources.ReadString(50184) + offset.ToString() + StringResources.ReadString(50121) + buf.Length.ToString());
            }
            AnaloguePoint a = new AnaloguePoint(pointIndex, ConstantResources.ReadInt32(14247) != 0, "", "", "", (AnaloguePointWidth)ConstantResources.ReadInt32(14251), ConstantResources.ReadInt32(14255), (PointNature)ConstantResources.ReadInt32(14259), PointDirection.unassigned);

			//for debug
			byte[] tbuf = new byte[ConstantResources.ReadInt32(14267)];
            Buffer.BlockCopy(buf, offset, tbuf, ConstantResources.ReadInt32(14271), ConstantResources.ReadInt32(14275));
            a.RawData = tbuf;

			return a;
        }

        /// <summary>
        /// The bytes are copied into an AnalogueValue created with a constant width, and the float
        /// is read back through its ValueF32. The byte order used is whatever AnalogueValue
        /// applies.
        /// </summary>
        public static AnaloguePoint GetFloatAnalogue(byte[] buf, int offset, int pointIndex)
        {
            if (offset + ConstantResources.ReadInt32(14279) >= buf.Length)
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(49997), StringResources.ReadString(50301) + offset.ToString() + StringResources.ReadString(50121) + buf.Length.ToString());
            }
            AnaloguePoint a = new AnaloguePoint(pointIndex, ConstantResources.ReadInt32(14283) != 0, "", "", "", (AnaloguePointWidth)ConstantResources.ReadInt32(14287), ConstantResources.ReadInt32(14291), (PointNature)ConstantResources.ReadInt32(14295), PointDirection.unassigned);
            AnalogueValue av = new AnalogueValue((AnaloguePointWidth)ConstantResources.ReadInt32(14303));

			byte[] tbuf = new byte[ConstantResources.ReadInt32(14307)];
            Buffer.BlockCopy(buf, offset, tbuf, ConstantResources.ReadInt32(14311), ConstantResources.ReadInt32(14315));
            av.ValueByte = tbuf;
          
            a.ValueFloat = av.ValueF32;
			return a;
        }

        /// <summary>
        /// Three consecutive bytes go to the Time constructor. The debug entry repeats the raw
        /// bytes and the resulting time.
        /// </summary>
        public static Time GetTime(byte[] buf, int offset) 
        {
            if (offset + ConstantResources.ReadInt32(14319) >= buf.Length) 
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(49997), StringResources.ReadString(50422) + offset.ToString() + StringResources.ReadString(50121) + buf.Length.ToString());
            }
            Time time = new Time(buf[offset], buf[offset + ConstantResources.ReadInt32(14323)], buf[offset + ConstantResources.ReadInt32(14327)]);
            log.Debug(StringResources.ReadString(50525) + buf[offset] + StringResources.ReadString(14) + buf[offset + ConstantResources.ReadInt32(14351)] + StringResources.ReadString(14) + buf[offset + ConstantResources.ReadInt32(14363)] + StringResources.ReadString(50600) + time.ToString());
            return time;
        }

        /// <summary>
        /// Copies a fixed number of address bytes into a new array, then reads the port as a
        /// big-endian 16-bit value at a later position. IPAddress(byte[]) accepts only 4-byte or
        /// 16-byte arrays and throws ArgumentException otherwise.
        /// </summary>
        public static IPEndPoint GetIPEndPoint(byte[] buf, int offset) 
		{
            if (offset + ConstantResources.ReadInt32(14375) >= buf.Length) 
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(49997), StringResources.ReadString(50619) + offset.ToString() + StringResources.ReadString(50121) + buf.Length.ToString());
            }
            byte[] ipByte = new byte[ConstantResources.ReadInt32(14379)];
            for (int i = ConstantResources.ReadInt32(14383); i < ConstantResources.ReadInt32(14391); i += ConstantResources.ReadInt32(14387)) 
            {
                ipByte[i] = buf[offset + i];
            }
            IPAddress ipA = new IPAddress(ipByte);
            // The port read repeats its own bounds check, so a buffer long enough for the address
            // but not the port still throws.
            int port = GetUInt16BigEndian(buf, offset + ConstantResources.ReadInt32(14395));
            return new IPEndPoint(ipA, port);
        }

        /// <summary>
        /// Copies len bytes starting at offset into a new array. For example, offset 3 and len 4 on
        /// a 6-byte array fails because 3 + 4 = 7 exceeds 6. A negative len fails when the new
        /// array is allocated.
        /// </summary>
        public static byte[] GetSubArray(byte[] inarray, int offset, int len)
        {
            if (inarray.Length < offset + len)
            {
                throw new ArgumentOutOfRangeException(StringResources.ReadString(50734) + offset + StringResources.ReadString(50799) + len + StringResources.ReadString(50818) + inarray.Length + StringResources.ReadString(50849));
            }
            byte[] subArray = new byte[len];
            for(int i = ConstantResources.ReadInt32(14431); i < len; i+=ConstantResources.ReadInt32(14435))
            {
                subArray[i] = inarray[offset +i];
            }
            return subArray;
        }

        #endregion


        #region Point Writing

        /// <summary>
        /// Appends two bytes of val: first the masked part with no shift, then a masked part
        /// shifted down by a constant.
        /// </summary>
        protected void AddUInt16(UInt16 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(50860));
            }
            _buf.Add((byte)(val & ConstantResources.ReadInt32(14439)));
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14443))>>ConstantResources.ReadInt32(14447)));
        }

        /// <summary>
        /// Same null check, but the shifted part is written first and the unshifted part second.
        /// AddIPEndPoint writes the port through this helper.
        /// </summary>
        protected void AddUInt16MSBFirst(UInt16 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(50977));
            }
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14451))>>ConstantResources.ReadInt32(14455)));
            _buf.Add((byte)(val & ConstantResources.ReadInt32(14459)));
        }

        /// <summary>
        /// Signed value written in the same byte order as AddUInt16MSBFirst. The Int16 is promoted
        /// to int before masking and shifting.
        /// </summary>
        protected void AddInt16MSBFirst(Int16 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51119));
            }
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14463))>>ConstantResources.ReadInt32(14467)));
            _buf.Add((byte)(val & ConstantResources.ReadInt32(14471)));
        }

        /// <summary>
        /// Four bytes: the masked unshifted part first, then three masked parts, each shifted down
        /// by its own constant.
        /// </summary>
        protected void AddUInt32(UInt32 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51259));
            }
            _buf.Add((byte)(val & (UInt32)ConstantResources.ReadInt32(14475)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14479))>>ConstantResources.ReadInt32(14483)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14487))>>ConstantResources.ReadInt32(14491)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14495))>>ConstantResources.ReadInt32(14499)));
        }

        /// <summary>
        /// Four bytes in the opposite arrangement to AddUInt32: the shifted parts first and the
        /// unshifted masked part last.
        /// </summary>
        protected void AddUInt32MSBFirst(UInt32 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51259));
            }
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14503))>>ConstantResources.ReadInt32(14507)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14511))>>ConstantResources.ReadInt32(14515)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14519))>>ConstantResources.ReadInt32(14523)));
            _buf.Add((byte)(val & (UInt32)ConstantResources.ReadInt32(14527)));
        }

        /// <summary>
        /// Writes the shifted parts first and the unshifted part last, like AddUInt32MSBFirst. The
        /// first mask is cast to UInt32, so for an int val that expression is evaluated as long.
        /// </summary>
        protected void AddInt32(Int32 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51376));
            }
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14531))>>ConstantResources.ReadInt32(14535)));
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14539))>>ConstantResources.ReadInt32(14543)));
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14547))>>ConstantResources.ReadInt32(14551)));
            _buf.Add((byte)(val & ConstantResources.ReadInt32(14555)));
        }

        /// <summary>
        /// The unshifted part comes first and the shifted parts follow. The last mask is UInt32, so
        /// that expression is again evaluated as long.
        /// </summary>
        protected void AddInt32LSBFirst(Int32 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51376));
            }
            _buf.Add((byte)(val & ConstantResources.ReadInt32(14559)));
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14563))>>ConstantResources.ReadInt32(14567)));
            _buf.Add((byte)((val & ConstantResources.ReadInt32(14571))>>ConstantResources.ReadInt32(14575)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14579))>>ConstantResources.ReadInt32(14583)));
        }

        /// <summary>
        /// Eight bytes, shifted parts first and the unshifted masked part last. The masks come from
        /// 32-bit and 64-bit lookups with different casts, so each expression's arithmetic width
        /// depends on its own cast.
        /// </summary>
        protected void AddUInt64MSBFirst(UInt64 val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51493));
            }
            _buf.Add((byte)((val & (UInt64)(Int64)ConstantResources.ReadInt32(14587))>>ConstantResources.ReadInt32(14591)));
            _buf.Add((byte)((val & (UInt64)(Int64)ConstantResources.ReadInt32(14595))>>ConstantResources.ReadInt32(14599)));
            _buf.Add((byte)((val & (UInt64)(Int64)ConstantResources.ReadInt32(14603))>>ConstantResources.ReadInt32(14607)));
            _buf.Add((byte)((val & (UInt32)ConstantResources.ReadInt32(14611))>>ConstantResources.ReadInt32(14615)));
            _buf.Add((byte)((val & (UInt64)ConstantResources.ReadInt64(14619))>>ConstantResources.ReadInt32(14627)));
            _buf.Add((byte)((val & (UInt64)ConstantResources.ReadInt64(14631))>>ConstantResources.ReadInt32(14639)));
            _buf.Add((byte)((val & (UInt64)ConstantResources.ReadInt64(14643))>>ConstantResources.ReadInt32(14651)));
            _buf.Add((byte)(val & (UInt64)ConstantResources.ReadInt64(14655)));
        }

        /// <summary>
        /// BitConverter.GetBytes returns the float in host byte order, and the four bytes are
        /// appended in the index order from ConstantResources. The byte order on the wire is
        /// therefore fixed only for a given host byte order.
        /// </summary>
        protected void AddFloat(float val) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(51610));
            }
            Byte[] b = BitConverter.GetBytes(val);
            _buf.Add(b[ConstantResources.ReadInt32(14663)]);
            _buf.Add(b[ConstantResources.ReadInt32(14667)]);
            _buf.Add(b[ConstantResources.ReadInt32(14671)]);
            _buf.Add(b[ConstantResources.ReadInt32(14675)]);

        }

        /// <summary>
        /// Writes a two-byte point id. The first byte holds part of the point number (shifted,
        /// masked and XORed with a constant), plus the derived bit and one type bit for analogue,
        /// digital or pulse counter. The second byte holds the masked low part. Both bytes are
        /// appended only after the type is accepted, so an unsupported type throws with _buf
        /// unchanged. A null _buf fails at the first Add.
        /// </summary>
        protected void AddPointId(Point p) 
        {
            // Numbers above the constant limit are rejected before anything is computed or
            // written.
            if (p.Number > ConstantResources.ReadInt32(14679)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(51725), StringResources.ReadString(51742));
            }
            byte b = (byte)(((p.Number>>ConstantResources.ReadInt32(14683))&ConstantResources.ReadInt32(14687))^ConstantResources.ReadInt32(14691));
            if (p.Derived == true) 
            {
                b = (byte)(b | ConstantResources.ReadInt32(14695));
            }
            if (p is AnaloguePoint) 
            {
                b = (byte)(b | ConstantResources.ReadInt32(14699));
            } 
            else if (p is DigitalPoint) 
            {
                b = (byte)(b | ConstantResources.ReadInt32(14703));
            } 
            else if (p is PulseCounterPoint) 
            {
                b = (byte)(b | ConstantResources.ReadInt32(14707));
            } 
            else 
            {
                throw new ArgumentException(StringResources.ReadString(51817) + p.GetType().FullName);
            }
            _buf.Add(b);
            _buf.Add((byte)(p.Number & ConstantResources.ReadInt32(14711)));
        }

        /// <summary>
        /// Appends three bytes in order: hour, minute and second, with the hour taken from
        /// Time.MedinaHour. A null _buf throws at the first Add.
        /// </summary>
        protected void AddTime(Time t) 
        {
            _buf.Add(t.MedinaHour);
            _buf.Add(t.Minute);
            _buf.Add(t.Second);
        }

        /// <summary>
        /// Hour (0 to 23) and minute (0 to 59) always fit Convert.ToByte. The date from
        /// Time.GetJPDate follows as two bytes, the shifted masked part first.
        /// </summary>
        protected void AddTimeEntry(DateTime t)
        {
            _buf.Add(Convert.ToByte(t.Hour));
            _buf.Add(Convert.ToByte(t.Minute));
            UInt16 jpDate = Time.GetJPDate(t);
            _buf.Add((byte)((jpDate & ConstantResources.ReadInt32(14715)) >> ConstantResources.ReadInt32(14719)));
            _buf.Add((byte)(jpDate & ConstantResources.ReadInt32(14723)));
        }

        /// <summary>
        /// GetAddressBytes returns 4 bytes for IPv4 and 16 for IPv6, written without a length
        /// prefix, then the port goes through AddUInt16MSBFirst. IPEndPoint.Port is limited to 0 to
        /// 65535, so the ushort cast keeps it intact.
        /// </summary>
        protected void AddIPEndPoint(IPEndPoint ipe)
        {
            byte[] ipb = ipe.Address.GetAddressBytes();
            AddByteArray(ipb);
            AddUInt16MSBFirst((ushort)ipe.Port);
        }

        /// <summary>
        /// Writes a length prefix, then one byte per char. The prefix is one byte, or two through
        /// AddUInt16 when useTwoByteLength is set; a one-byte prefix makes Convert.ToByte throw
        /// OverflowException for lengths above 255. Each char also goes through Convert.ToByte:
        /// U+00E9 (233) is written as 233, while U+20AC (8364) throws OverflowException. The prefix
        /// is already written by then, so a throw mid-string leaves a partial string in _buf.
        /// </summary>
        protected void AddString(string s, bool useTwoByteLength = false) 
        {
            if (_buf == null) 
            {
                throw new NullReferenceException(StringResources.ReadString(51981));
            }
            if (s == null) 
            {
                throw new ArgumentNullException(StringResources.ReadString(52098));
            }
            // The upper length limit comes from ConstantResources; this check does not use
            // MaximumStringLength.
            if (s.Length > ConstantResources.ReadInt32(14727)) 
            {
            throw new ArgumentOutOfRangeException(StringResources.ReadString(52101) + s + StringResources.ReadString(52138) + s.Length + StringResources.ReadString(52181));
            }
            if (useTwoByteLength)
            {
                AddUInt16(Convert.ToUInt16(s.Length));
            }
            else
            {
                _buf.Add(Convert.ToByte(s.Length));
            }
            for (int i = ConstantResources.ReadInt32(14755); i < s.Length; i += ConstantResources.ReadInt32(14759)) 
            {
            _buf.Add(Convert.ToByte(s[i]));
            }
        }

        /// <summary>
        /// Appends every byte in order without a length prefix. After the _buf check, a null array
        /// throws at byteArray.Length.
        /// </summary>
        protected void AddByteArray(byte[] byteArray) 
        {
            if (_buf == null) 
            {
            throw new NullReferenceException(StringResources.ReadString(52196));
            }
            for (int i = ConstantResources.ReadInt32(14763); i < byteArray.Length; i += ConstantResources.ReadInt32(14767)) {
            _buf.Add(byteArray[i]);
            }
        }
        #endregion

        #region Debugging tool

        /// <summary>
        /// Convenience overload with no header; Decode uses it for its debug dump.
        /// </summary>
        public static string GetBytesAsHexString(byte[] message) 
        {
            return MedinaMessage.GetBytesAsHexString(message, null);
        }
        /// <summary>
        /// Tool to show a string representation of a byte array
        /// </summary>
        /// <param name="message">a byte array to decode</param>
        /// <param name="header">a translation of a header string</param>
        /// <returns>return a short string containing a hex dump of the contents with the decimal number above along with any printable characters</returns>
        public static string GetBytesAsHexString(byte[] message, string header) {
            // sbt collects the hex text for all rows, and sbb the printable characters of the
            // current row; sbb is replaced at the start of each row. A null message throws at
            // message.Length.
            StringBuilder sbt = new StringBuilder();
            StringBuilder sbb = new StringBuilder();
            int i = ConstantResources.ReadInt32(14771);
            for(;i < message.Length; i += ConstantResources.ReadInt32(14807)) {
                // At the start of a row, the header (when given and non-empty) and the row's
                // starting position are written. An empty header is treated like null.
                if(i % ConstantResources.ReadInt32(14775) == 0) {
                    sbb = new StringBuilder();
                    if (header != null) {
                        if (header.Length != 0) {
                        sbt.AppendFormat(StringResources.ReadString(52321), header);
                        }
                    }
                    sbt.AppendFormat(StringResources.ReadString(52330), i);
                }
                // At one position inside each row an extra separator is inserted, splitting the
                // row into two groups.
                if(ConstantResources.ReadInt32(14779) == i % ConstantResources.ReadInt32(14783)){
                sbt.Append(StringResources.ReadString(29165));
                }

                sbt.AppendFormat(StringResources.ReadString(52347), message[i]);

                // Bytes outside a constant printable range appear as a placeholder in the
                // character column. All others appear as the char with the same code.
                if (message[i] < ConstantResources.ReadInt32(14787) || message[i] > ConstantResources.ReadInt32(14791)) 
                {
                sbb.Append(StringResources.ReadString(39853));
                } 
                else 
                {
                sbb.Append((char)message[i]);
                }
                // At the last position of a row the character column is appended. A line break
                // follows unless i plus a constant equals the message length, so no break follows
                // the final full row.
                if(ConstantResources.ReadInt32(14795) == i % ConstantResources.ReadInt32(14799)) {
                sbt.Append(StringResources.ReadString(52362) + sbb.ToString());
                if(i + ConstantResources.ReadInt32(14803) != message.Length) 
                {
					sbt.AppendLine();
                }
                }
            }

            // After the loop, i is past the last byte. When the last row is partial, each missing
            // position is padded with filler, plus the mid-row separator where it falls, so the
            // character column lines up before it is appended.
            if (i % ConstantResources.ReadInt32(14811) > ConstantResources.ReadInt32(14815)) 
            {
                for(int j = i % ConstantResources.ReadInt32(14819); j < ConstantResources.ReadInt32(14835); j += ConstantResources.ReadInt32(14831)) {
                    sbt.Append(StringResources.ReadString(40136));
                    if(j % ConstantResources.ReadInt32(14823) == ConstantResources.ReadInt32(14827)) 
                    {
            		sbt.Append(StringResources.ReadString(29165));
                    }
                }
                sbt.Append(StringResources.ReadString(52362) + sbb.ToString());
            }

            return sbt.ToString();
        }
        #endregion
    }
}
