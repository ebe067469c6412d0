/*
 * Holds the identity a unit reports: raw hardware and software type bytes, a packed software
 * version, a packed config number and optional extra bytes. Both constructors call SetValues,
 * which keeps each raw byte and derives an enum from it. It resolves the hardware type first,
 * because the software type for bytes 0xA0 and 0xB0 depends on it. The string properties unpack
 * the 16-bit version and config values into four 4-bit digits through IntToTwoBytes. They join
 * these with the enum descriptions from EnumToFriendlyNameConverter into display text. The values
 * change after construction only through SetValues.
 */
using System;
using System.Text;

namespace Medina
{
    public class RtuConfigInfo
    {

        internal RtuConfigInfo(byte hardwareType, byte softwareType, ushort softwareVersion, ushort configNumber, byte[] extraInfo)
        {
            SetValues(hardwareType, softwareType, softwareVersion, configNumber, extraInfo);
        }

        /// <summary>
        /// Copies another instance by running SetValues again on its raw values, so the enums are
        /// derived anew; the ExtraInfo array is passed by reference, so both instances share the
        /// same array.
        /// </summary>
        internal RtuConfigInfo(RtuConfigInfo source)
        {
            SetValues(source.HardwareTypeAsValue, source.SoftwareTypeAsValue, source.SoftwareVersionAsValue, source.ConfigNumberAsValue, source.ExtraInfo);
        }

        /// <summary>
        /// Can differ from the raw byte: RTU401 to RTU408 fold into RTU400 here, and a byte naming
        /// no enum member becomes UNKNOWN.
        /// </summary>
        public HardwareType HardwareTypeAsEnum { get { return _hardwareType; } }
        /// <summary>
        /// The byte exactly as passed to SetValues, kept even when the enum was folded or set to
        /// UNKNOWN.
        /// </summary>
        public byte HardwareTypeAsValue { get { return _hardwareTypeAsByte; } }


        public string HardwareTypeAsString { get { return EnumToFriendlyNameConverter.GetEnumDescription(this._hardwareType); } }

        public SoftwareType SoftwareTypeAsEnum { get { return _softwareType; } }


        /// <summary>
        /// Raw software type byte; many bytes share one SoftwareType, e.g. every value from 0x01 to
        /// 0x99 gives REPEATER.
        /// </summary>
        public byte SoftwareTypeAsValue { get { return _softwareTypeAsByte; } }

        public string SoftwareTypeAsString { get { return EnumToFriendlyNameConverter.GetEnumDescription(this._softwareType); } }


        public ushort SoftwareVersionAsValue { get { return _softwareVersion; } }


        /// <summary>
        /// The firmware version is the version of the software the unit runs.
        /// </summary>
        public string FirmwareVersion { get { return SoftwareVersionAsString; } }

        /// <summary>
        /// Shows the 16-bit version as its four nibbles, highest first, each printed in decimal,
        /// with a dot before the last: 0x1234 gives "123.4". A nibble above 9 prints as two digits,
        /// so 0x1A05 gives "1100.5".
        /// </summary>
        public string SoftwareVersionAsString
        {
            get
            {
                byte[] bytes = IntToTwoBytes(this._softwareVersion);

                StringBuilder sb = new StringBuilder();
                sb.Append(bytes[0].ToString("D"));
                sb.Append(bytes[1].ToString("D"));
                sb.Append(bytes[2].ToString("D"));
                sb.Append(".");
                sb.Append(bytes[3].ToString("D"));

                return sb.ToString();

            }
        }

        public ushort ConfigNumberAsValue { get { return _configNumber; } }

        /// <summary>
        /// Unpacks the config number like SoftwareVersionAsString, but adds the dot before the last
        /// nibble only for REMOTE software or the hardware types tested below; for any other unit
        /// 0x0123 gives "0123" instead of "012.3".
        /// </summary>
        public string ConfigNumberAsString
        {
            get
            {
                byte[] bytes = IntToTwoBytes(this._configNumber);
                StringBuilder sb = new StringBuilder();
                sb.Append(bytes[0].ToString("D"));
                sb.Append(bytes[1].ToString("D"));
                sb.Append(bytes[2].ToString("D"));
                // Tests the folded enum, so hardware in the RTU400 family counts as RTU400 and
                // gets no dot unless its software is REMOTE.
                if (_softwareType == SoftwareType.REMOTE || _hardwareType == HardwareType.CONTROLLER || _hardwareType == HardwareType.RTU500 || _hardwareType == HardwareType.DATALOGGER_250_METER || _hardwareType == HardwareType.TLC || _hardwareType == HardwareType.RTU300_V2 || _hardwareType == HardwareType.NODE)
                {
                    sb.Append(".");
                }
                sb.Append(bytes[3].ToString("D"));
                return sb.ToString();
            }
        }
        /// <summary>
        /// E.g. version 0x1234 with a dotted config 0x0567 gives "123.4 at 056.7".
        /// </summary>
        internal string VersionAndConfigString { get { return this.SoftwareVersionAsString + " at " + this.ConfigNumberAsString; } }
        /// <summary>
        /// Joins the two friendly names and the version text, separated by commas.
        /// </summary>
        public string ConfigString { get { return this.HardwareTypeAsString + ", " + this.SoftwareTypeAsString + ", " + this.VersionAndConfigString; } }

        /// <summary>
        /// Returns the stored array itself, so a caller's changes show in this instance; it is null
        /// when null was passed in.
        /// </summary>
        public byte[] ExtraInfo { get { return _extraInfo; } }

        /// <summary>
        /// Lists hardware and software as friendly name plus raw byte, then version and config;
        /// when ExtraInfo is set, a header line and the bytes as hex text follow, each ending in a
        /// line break.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Hw:{0} ({1}), Sw:{2} ({3}), {4}", this.HardwareTypeAsString, this._hardwareTypeAsByte, this.SoftwareTypeAsString, this._softwareTypeAsByte, this.VersionAndConfigString);
            if (_extraInfo != null)
            {
                sb.AppendLine("\r\n extraInfo:");
                sb.AppendLine(MedinaMessage.GetBytesAsHexString(_extraInfo));
            }

            return sb.ToString();
        }


        /// <summary>
        /// Order matters: the hardware enum is set first because the 0xA0 and 0xB0 software cases
        /// read it. Can be called again on an existing instance, replacing every value.
        /// </summary>
        internal void SetValues(byte hardwareType, byte softwareType, ushort softwareVersion, ushort configNumber, byte[] extraInfo)
        {
            _hardwareTypeAsByte = hardwareType;
            // Named cases map one to one, except the RTU400 to RTU408 bytes, which all fold into
            // RTU400.
            switch (this._hardwareTypeAsByte)
            {
                case (byte)HardwareType.UNKNOWN:
                    this._hardwareType = HardwareType.UNKNOWN;
                    break;
                case (byte)HardwareType.RTU100:
                    this._hardwareType = HardwareType.RTU100;
                    break;
                case (byte)HardwareType.RTU300:
                    this._hardwareType = HardwareType.RTU300;
                    break;
                case (byte)HardwareType.RTU210:
                    this._hardwareType = HardwareType.RTU210;
                    break;
                case (byte)HardwareType.RTU410:
                    this._hardwareType = HardwareType.RTU410;
                    break;
                case (byte)HardwareType.RTU350:
                    this._hardwareType = HardwareType.RTU350;
                    break;
                case (byte)HardwareType.RTU500:
                    this._hardwareType = HardwareType.RTU500;
                    break;
                case (byte)HardwareType.RTU400:
                case (byte)HardwareType.RTU401:
                case (byte)HardwareType.RTU402:
                case (byte)HardwareType.RTU403:
                case (byte)HardwareType.RTU404:
                case (byte)HardwareType.RTU405:
                case (byte)HardwareType.RTU406:
                case (byte)HardwareType.RTU407:
                case (byte)HardwareType.RTU408:
                    this._hardwareType = HardwareType.RTU400;
                    break;
                case (byte)HardwareType.DATALOGGER_250_METER:
                    this._hardwareType = HardwareType.DATALOGGER_250_METER;
                    break;
                case (byte)HardwareType.NODE_UNRECOGNIZED:
                    this._hardwareType = HardwareType.NODE_UNRECOGNIZED;
                    break;
                case (byte)HardwareType.NODE:
                    this._hardwareType = HardwareType.NODE;
                    break;
                case (byte)HardwareType.NODE_H100:
                    this._hardwareType = HardwareType.NODE_H100;
                    break;
                case (byte)HardwareType.NODE_H200:
                    this._hardwareType = HardwareType.NODE_H200;
                    break;
                case (byte)HardwareType.NODE_H300:
                    this._hardwareType = HardwareType.NODE_H300;
                    break;
                case (byte)HardwareType.RTU_MAX:
                    this._hardwareType = HardwareType.RTU_MAX;
                    break;
                // Any other byte that names a HardwareType member, such as the Point units that
                // ResolveHardwareVariant tests for, becomes that member; the rest become UNKNOWN.
                // The raw value is still kept in _hardwareTypeAsByte.
                default:
                    this._hardwareType = Enum.IsDefined(typeof(HardwareType), (int)this._hardwareTypeAsByte) ? (HardwareType)this._hardwareTypeAsByte : HardwareType.UNKNOWN;
                    break;
            }


            _softwareTypeAsByte = softwareType;
            // 0 gives UNKNOWN, 0xFF REMOTE, and 0x01 to 0x99 REPEATER; 0xA0 and 0xB0 depend on the
            // hardware type; every other byte gives UNKNOWN.
            switch (this._softwareTypeAsByte)
            {
                case 0:
                    this._softwareType = SoftwareType.UNKNOWN;
                    break;
                case 0xFF:
                    this._softwareType = SoftwareType.REMOTE;
                    break;
                default:
                    if (_softwareTypeAsByte >= 0x01 && _softwareTypeAsByte <= 0x99)
                    {
                        this._softwareType = SoftwareType.REPEATER;
                        break;
                    }
                    else if (_softwareTypeAsByte == 0xA0)
                    {
                        // For 0xA0 the RTU400 family, RTU_MAX and any hardware not listed end as
                        // UNKNOWN software.
                        switch (this._hardwareType)
                        {
                            case HardwareType.RTU100:
                                this._softwareType = SoftwareType.STUB;
                                break;
                            case HardwareType.RTU300:
                            case HardwareType.RTU500:
                            case HardwareType.RTU210:
                            case HardwareType.RTU350:
                            case HardwareType.RTU410:
                                this._softwareType = SoftwareType.OMNI;
                                break;
                            case HardwareType.NODE:
                            case HardwareType.NODE_H100:
                            case HardwareType.NODE_H200:
                            case HardwareType.NODE_H300:
                            case HardwareType.DATALOGGER_250_METER:
                                this._softwareType = SoftwareType.NODE;
                                break;
                            default:
                                this._softwareType = SoftwareType.UNKNOWN;
                                break;
                        }
                        break;
                    }
                    else if (_softwareTypeAsByte == 0xB0)
                    {
                        // Same table as for 0xA0, except RTU_MAX, which here gives NODE.
                        switch (this._hardwareType)
                        {
                            case HardwareType.RTU100:
                                this._softwareType = SoftwareType.STUB;
                                break;
                            case HardwareType.RTU300:
                            case HardwareType.RTU500:
                            case HardwareType.RTU210:
                            case HardwareType.RTU350:
                            case HardwareType.RTU410:
                                this._softwareType = SoftwareType.OMNI;
                                break;
                            case HardwareType.NODE:
                            case HardwareType.NODE_H100:
                            case HardwareType.NODE_H200:
                            case HardwareType.NODE_H300:
                            case HardwareType.DATALOGGER_250_METER:
                            case HardwareType.RTU_MAX:
                                this._softwareType = SoftwareType.NODE;
                                break;
                            default:
                                this._softwareType = SoftwareType.UNKNOWN;
                                break;
                        }
                        break;
                    }
                    else
                    {
                        this._softwareType = SoftwareType.UNKNOWN;
                        break;
                    }
            }

            this._softwareVersion = softwareVersion;
            this._configNumber = configNumber;

            _extraInfo = extraInfo;

        }

        /// <summary>
        /// Derived from _hardwareTypeAsByte in SetValues.
        /// </summary>
        private HardwareType _hardwareType;
        private byte _hardwareTypeAsByte;
        /// <summary>
        /// Derived from _softwareTypeAsByte and, for 0xA0 and 0xB0, from _hardwareType.
        /// </summary>
        private SoftwareType _softwareType;
        private byte _softwareTypeAsByte;

        /// <summary>
        /// Both hold four packed 4-bit digits that the string properties unpack.
        /// </summary>
        private ushort _softwareVersion;
        private ushort _configNumber;
        private byte[] _extraInfo;

        /// <summary>
        /// Splits the value into four 4-bit values, most significant first: 0x1234 gives {1, 2, 3,
        /// 4}. Each step shifts right by 12, 8, 4, then 0 bits and masks the low nibble.
        /// </summary>
        private byte[] IntToTwoBytes(UInt16 val)
        {

            byte[] bytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                bytes[i] = (byte)((val >> (4 * (3 - i))) & (0x0F));
            }
            return bytes;

        }

    }

}
