/*
 * Reads the route, retry-timer and Medina address sections of a point configuration from an array
 * of already split setting entries, and stores the values on a PointConfiguration. Each reader
 * takes a start index and walks forward through the array using the shared ExpectSection,
 * ReadCapturedValue and IsEnabledSetting helpers. It then returns the index where the next reader
 * should continue, so callers must chain the readers in the order the sections appear. ReadRoutes
 * sets the stack type first, because both the media list and the route parsing depend on it.
 * ReadMedinaAddress consumes nothing when its section marker is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using log4net;
using PointCommon.Properties;
using Medina;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        #region Private Members

        /// <summary>
        /// Parses comm settings from the split string and puts them onto the point configuration object.
        /// </summary> 
        /// <param name="split">The split string containing settings.</param>
        /// <param name="i">The parse index to start.</param>
        /// <param name="configuration">The point configuration object to store the settings onto.</param>
        /// <returns>The next parse index to continue with.</returns>
        private static int ReadRoutes(string[] split, int i, PointConfiguration configuration)
        {
            int parseIndex = i;

            // The primary section marker must come first; the index it leaves is where the stack
            // type entry is read.
            ExpectSection(split, ref parseIndex, Resources.PrimaryComment);

            // ToUpper makes the match case-insensitive, so a value of "medina" selects the same
            // case as "MEDINA".
            string stackType = ReadCapturedValue(split, ref parseIndex, Resources.DefaultMedia, Resources.StackTypeChoice).ToUpper();
            switch (stackType)
            {
                case "MEDINA":
                    {
                        StackType tempStackType = StackType.Medina;
                        if (configuration.Stack != tempStackType)
                        {
                            configuration.Stack = StackType.Medina;
                        }
                        break;
                    }
                case "URP":
                    {
                        StackType tempStackType = StackType.Urp;
                        if (configuration.Stack != tempStackType)
                        {
                            configuration.Stack = StackType.Urp;
                        }
                        break;
                    }
                case "DATAC":
                    {
                        StackType tempStackType = StackType.Datac;
                        if (configuration.Stack != tempStackType)
                        {
                            configuration.Stack = StackType.Datac;
                        }
                        break;
                    }
                case "MDS":
                    {
                        StackType tempStackType = StackType.Mds;
                        if (configuration.Stack != tempStackType)
                        {
                            configuration.Stack = StackType.Mds;
                        }
                        break;
                    }
                case "JUSTBALANCE":
                    {
                        StackType tempStackType = StackType.JustBalance;
                        if (configuration.Stack != tempStackType)
                        {
                            configuration.Stack = StackType.JustBalance;
                        }
                        break;
                    }
                // Any unrecognised stack name falls back to Urp rather than failing the parse.
                default:
                    if (configuration.Stack != StackType.Urp)
                    {
                        configuration.Stack = StackType.Urp;
                    }
                    break;
            }

            // Selected Medias
            configuration.Media.Clear();
            // The media list is rebuilt on each call from the modem type and the stack just read.
            // A GSM modem offers GPRS and LAN; any other modem offers satellite and, unless the
            // stack is JustBalance, DUN.
            if (configuration.Modem == ModemType.Gsm)
            {
                configuration.Media.Add(Resources.MediaGprs);
                configuration.Media.Add(Resources.MediaLan);
            }
            else
            {
                configuration.Media.Add(Resources.MediaSatellite);
                if (configuration.Stack != StackType.JustBalance)
                {
                    configuration.Media.Add(Resources.MediaDUN);
                }
            }

            //// GPRS / GSM numbers
            configuration.GprsNumbers.Clear();
            configuration.GsmNumbers.Clear();
            // The loop runs once per pair of medias because l steps by 2, so a count of 4 gives
            // passes with l = 0 and l = 2, and a count of 3 also gives two passes. The media
            // checks below are separate ifs, so every branch that matches SelectedMedia reads its
            // entries in turn.
            int numberOfMedias = Convert.ToInt32(ReadCapturedValue(split, ref parseIndex, Resources.HowManyMediasSupportedByPoint, Resources.UnsignedInt));
            for (int l = 0; l < numberOfMedias; l += 2)
            {
                // This branch is chosen by SelectedMedia, not by the Media list built above.
                if (configuration.SelectedMedia == Resources.MediaSatellite || configuration.SelectedMedia == Resources.MediaLan || configuration.SelectedMedia == Resources.MediaGprs)
                {
                    RouteGprs point;
                    if (configuration.Stack == StackType.Medina)
                    {
                        // For a Medina stack the routes are read only when the current entry
                        // carries the Hex10Prefix; otherwise this pass reads nothing here.
                        if (split[parseIndex].Contains(Resources.Hex10Prefix))
                        {
                            // Three endpoint slots are checked, with i2 = 0, 2 and 4: the enable
                            // keys are 4, 6 and 8 after Hex10Prefix, and the value keys are 5, 7
                            // and 9. The numbers are appended as decimal text, so i2 = 2 checks
                            // prefix + "6" and reads prefix + "7".
                            for (int i2 = 0; i2 < 6; i2 += 2)
                            {
                                if (IsEnabledSetting(split[parseIndex], Resources.Hex10Prefix + (i2 + 4)))
                                {
                                    string base64IPAddress =
                                        ReadCapturedValue(split, ref parseIndex, Resources.Hex10Prefix + (i2 + 5),
                                            Resources.BinaryIPAdress);
                                    // Only the text before the first '=' is tested as an IP
                                    // address. A value that fails is stored as a PSTN/GWL endpoint
                                    // and one that parses as an IP endpoint, both keeping the full
                                    // read value and starting with TCP until a protocol entry
                                    // overrides it.
                                    if (IPAddress.TryParse(base64IPAddress.Split('=')[0], out var validIPAddress) == false)
                                    {
                                        point = new RouteGprs(base64IPAddress, RouteGprs.EndPointType.PstnOrGwl, MediaProtocolType.TCP, i2 + 4);
                                        // Protocol entries are looked for only from PccVersion 2;
                                        // with a lower version the route keeps TCP.
                                        if (configuration.PccVersion >= 2)
                                        {
                                            // For a PSTN/GWL value and for an IP value alike the
                                            // protocol key is i2 + 6, one past the value key.
                                            if (IsEnabledSetting(split[parseIndex], Resources.HexNumberPrefix + (i2 + 6)))
                                            {
                                                short mediaProtocol = Convert.ToInt16(ReadCapturedValue(split, ref parseIndex, Resources.HexNumberPrefix + (i2 + 6),
                                                    Resources.UnsignedInt));
                                                // The number read is cast to MediaProtocolType as it
                                                // stands.
                                                point.MediaProtocol = (MediaProtocolType)mediaProtocol;
                                            }
                                        }
                                    }
                                    else    // It's an IP address, presumably
                                    {
                                        point = new RouteGprs(base64IPAddress, RouteGprs.EndPointType.IpAddress, MediaProtocolType.TCP, i2 + 4);
                                        if (configuration.PccVersion >= 2)
                                        {
                                            if (IsEnabledSetting(split[parseIndex], Resources.HexNumberPrefix + (i2 + 6)))
                                            {
                                                short mediaProtocol = Convert.ToInt16(ReadCapturedValue(split, ref parseIndex, Resources.HexNumberPrefix + (i2 + 6),
                                                    Resources.UnsignedInt));
                                                point.MediaProtocol = (MediaProtocolType)mediaProtocol;
                                            }
                                        }
                                    }
                                    configuration.GprsNumbers.Add(point);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-Medina stacks read one endpoint per pass at key l + 10 after
                        // Hex10Prefix, so l = 0 reads prefix + "10" and l = 2 reads prefix + "12".
                        // The route index passed is l itself, and the optional protocol key is l +
                        // 11.
                        point = new RouteGprs(ReadCapturedValue(split, ref parseIndex, Resources.Hex10Prefix + (l + 0xA), Resources.BinaryPhoneNumber), RouteGprs.EndPointType.PstnOrGwl, MediaProtocolType.TCP, l);
                        if (configuration.PccVersion >= 2)
                        {
                            if (IsEnabledSetting(split[parseIndex], Resources.HexNumberPrefix + (l + 0xb)))
                            {
                                short mediaProtocol = Convert.ToInt16(ReadCapturedValue(split, ref parseIndex, Resources.HexNumberPrefix + (l + 0xb),
                                    Resources.UnsignedInt));
                                point.MediaProtocol = (MediaProtocolType)mediaProtocol;
                            }
                        }

                        configuration.GprsNumbers.Add(point);
                    }
                }
                if (configuration.SelectedMedia == "DATAC")
                {

                    // The DATAC value must split on '.' into exactly six parts. The part before
                    // the first dot goes through IPAddress.TryParse and the second part becomes
                    // the port, parsed with the current culture. Any mismatch throws
                    // FormatException, which ends the whole parse.
                    string stringFtpIpAddress = ReadCapturedValue(split, ref parseIndex, Resources.Hex10Prefix + (l + 0xA), Resources.BinaryPhoneNumber);

                    string[] split2 = stringFtpIpAddress.Split(new[] { '.' });
                    if (split2.Length != 6)
                    {
                        throw new System.FormatException("Data is in the wrong format! Unable to split IP address. ");
                    }

                    IPAddress ipAddress;

                    if (!IPAddress.TryParse(split2[0], out ipAddress))
                    {
                        throw new System.FormatException("Data is not in expected format! Unable to parse IP address. ");
                    }

                    Int32 portNumber;

                    if (!Int32.TryParse(split2[1], NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out portNumber))
                    {
                        throw new System.FormatException("Data is not in expected format! Unable to parse port Number. ");
                    }

                    configuration.FtpIpAddress = new IPEndPoint(ipAddress, portNumber);

                    // From PccVersion 2, three further entries follow the FTP endpoint; they are
                    // skipped by index without being read or checked.
                    if (configuration.PccVersion >= 2)
                    {
                        parseIndex = parseIndex + 3;
                    }
                }

                if (configuration.SelectedMedia == Resources.MediaDUN)
                {
                    // A DUN route is read at the same key, l + 10, as the other stacks but is
                    // matched as an unsigned integer.
                    configuration.GsmNumbers.Add(new RouteGsm(ReadCapturedValue(split, ref parseIndex, Resources.Hex10Prefix + (l + 0xA), Resources.UnsignedInt)));
                    // From PccVersion 2, one entry following each DUN number is skipped unread.
                    if (configuration.PccVersion >= 2)
                    {
                        parseIndex = parseIndex + 1;

                    }
                }
            }

            // This is the index where ReadRoutes stopped, and where the next reader starts.
            return parseIndex;
        }

        /// <summary>
        /// Parses retry settings from the split string and puts them onto the point configuration object.
        /// </summary> 
        /// <param name="split">The split string containing settings.</param>
        /// <param name="i">The parse index to start from.</param>
        /// <param name="configuration">The point configuration object to store the settings onto.</param>
        /// <returns>The next parse index to continue from.</returns>
        private static int ReadTimers(string[] split, int i, PointConfiguration configuration)
        {
            // The values below must appear in exactly this order, since each read advances
            // parseIndex past the entry it consumed.
            int parseIndex = i;

            //// Retry secondary comment
            ExpectSection(split, ref parseIndex, Resources.SecondaryComment);
            // TimeSpan(long) counts 100-nanosecond ticks, so one unit of 1000 ticks is 0.1 ms, and
            // a read value of 50 gives a ShortRetryDelay of 5 ms.
            configuration.ShortRetryDelay = new TimeSpan(1000 * Convert.ToInt64(ReadCapturedValue(split, ref parseIndex, Resources.InverselyProportionalToProbabilityConnectionSucceedingPerAttempt, Resources.UnsignedInt)));
            // Here one unit is 10000 ticks, or 1 ms, so a value of 250 gives 250 ms.
            configuration.LongRetryDelay = new TimeSpan(10000 * Convert.ToInt64(ReadCapturedValue(split, ref parseIndex, Resources.NetworkRetryConstant, Resources.UnsignedInt)));
            // Convert.ToUInt32 throws FormatException on non-numeric text and OverflowException on
            // negative or too large values, so a bad entry aborts the parse.
            configuration.ShortRetry = Convert.ToUInt32(ReadCapturedValue(split, ref parseIndex, Resources.ShortRetryWhenPSTNBearerFailureResponseReceived,
                Resources.UnsignedInt));
            long holdOffTimerMs = Convert.ToInt64(ReadCapturedValue(split, ref parseIndex, Resources.HowLongHaveWeWaitedBeforeRetryingConnection,
                Resources.UnsignedInt));
            // TicksPerMillisecond is 10000, so the hold-off value is taken in milliseconds, on the
            // same scale as LongRetryDelay.
            configuration.HoldOffTimer = new TimeSpan(TimeSpan.TicksPerMillisecond * holdOffTimerMs);
            // The three poll timeouts are stored as the raw unsigned numbers read, with no unit
            // conversion.
            configuration.FirstPollTimeout = Convert.ToUInt32(ReadCapturedValue(split, ref parseIndex, Resources.FirstPollTimeout, Resources.UnsignedInt));
            configuration.LastPollTimeout = Convert.ToUInt32(ReadCapturedValue(split, ref parseIndex, Resources.LastPollTimeout, Resources.UnsignedInt));
            configuration.OverallTimeout = Convert.ToUInt32(ReadCapturedValue(split, ref parseIndex, Resources.OverallTimeout, Resources.UnsignedInt));

            return parseIndex;
        }

        /// <summary>
        /// Sets the Medina Group and Address on the point configuration object.
        /// </summary> 
        /// <param name="split">The split string containing settings.</param>
        /// <param name="i">The parse index to start parsing from.</param>
        /// <param name="configuration">The point configuration object to store the settings onto.</param>
        /// <returns>The next parse index to start from.</returns>
        private static int ReadMedinaAddress(string[] split, int i, PointConfiguration configuration)
        {
            int parseIndex = i;
            // The Medina section is optional. The marker, group and address are consumed only when
            // the current entry is present with the key built from HexNumberPrefix and the numeric
            // value of MedinaSettings.MedinaType; otherwise the index comes back unchanged.
            if (IsPresentSetting(split[parseIndex], Resources.HexNumberPrefix + (int) (MedinaSettings.MedinaType)) == true)
            {
                ExpectSection(split, ref parseIndex, Resources.MedinaComment);
                int medinaSettingsGroup = Convert.ToInt32(ReadCapturedValue(split, ref parseIndex, Resources.MedinaSettingsGroup, Resources.UnsignedInt));
                int medinaSettingsAddress = Convert.ToInt32(ReadCapturedValue(split, ref parseIndex, Resources.MedinaSettingsAddress, Resources.UnsignedInt));
                // Group and address are read as Int32 and then cast to ushort for storage.
                configuration.MedinaGroup = (ushort)medinaSettingsGroup;
                configuration.MedinaAddress = (ushort)medinaSettingsAddress;
                // The debug line writes group and address joined by a dot, so group 3 and address
                // 17 appear as "3.17".
                logger.Debug(Resources.MedinaProtocolType + medinaSettingsGroup + @"." + medinaSettingsAddress + @". Caption:" + Resources.Caption);
            }
            return parseIndex;
        }
        #endregion
    }
}
