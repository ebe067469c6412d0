/*
 * Helpers that turn a line-based configuration text into a PointConfiguration: two small rules for
 * key matching and pin types, and two section readers. Each reader takes the lines and a start
 * index and copies the index into a local. ReadCapturedValue moves that local forward by ref as it
 * reads values. The reader then returns the local so the caller can start the next section from
 * there. Keys that are always present are read in a fixed sequence. An optional key is read only
 * when the current line is exactly that key; when it is absent, the property keeps the value it
 * already had.
 */
using System;
using log4net;

namespace PointCommon
{
    public partial class PointConfigurationSerializer
    {
        #region ParsingHelpers

        /// <summary>
        /// Returns true whenever input starts with expectPrefix, whether or not it is the exact
        /// name. The only side effect is on isBundle, which can be cleared but never set: with
        /// isBundle true, expectPrefix "X" and expectThisName "X", the input "X1" returns true and
        /// sets isBundle to false, while "X" leaves it true. When the prefix does not match,
        /// isBundle is left untouched.
        /// </summary>
        private static bool MatchesKeyPrefix(string input, string expectThisName, string expectPrefix, ref bool isBundle)
        {
            if (input.StartsWith(expectPrefix))
            {
                // Only an exact match on expectThisName keeps the bundle flag set; any longer key
                // that merely shares the prefix clears it.
                if (isBundle)
                {
                    if (input != expectThisName)
                    {
                        isBundle = false;
                    }
                }
                
                return true;
            }            
            
            return false;
        }

        /// <summary>
        /// Overrides the configured pin type for three fixed pin and type pairs and returns every
        /// other combination unchanged. For example, pin 4 with DigitalNormallyClosed stays
        /// DigitalNormallyClosed, and pin 6 with DigitalNormallyOpen stays DigitalNormallyOpen.
        /// Only the listed starting type triggers each override.
        /// </summary>
        private static PinType ResolvePinType(int pin, PinType pinType)
        {
            if (pinType == PinType.DigitalNormallyOpen)
            {
                if (pin == 4)
                {
                    // We coerce door into DigitalNormallyClosed
                    return PinType.DigitalNormallyClosed;
                }
            }
            else if (pinType == PinType.Analogue4to20mAmps)
            {
                if (pin == 0)
                {
                    // We coerce smoke into Analogue0to20mAmps
                    return PinType.Analogue0to20mAmps;
                }
            }
            else if (pinType == PinType.DigitalNormallyClosed)
            {
                if (pin == 6 || pin == 7)
                {
                    // We coerce input 6 & 7 into DigitalNormallyOpen
                    return PinType.DigitalNormallyOpen;
                }
            }

            return pinType;
       }

        /// <summary>
        /// Reads the diagnostic section, whose header must be on the line at the given index. It
        /// returns the index just past the last value it consumed.
        /// </summary>
        private static int ReadDiagnosticSettings(string[] data, int lineInditerator, PointConfiguration pointConfiguration)
        {
            int lineIterator = lineInditerator;

            // Diagnostic settings
            ExpectSection(data, ref lineIterator, MedinaConfigurationParameterNames.DiagnosticConfig);

            // The fourth argument "2" is passed as the default value for the selected diagnostic
            // level.
            pointConfiguration.SelectedDiagnosticLevel = ReadCapturedValue(
                data, ref lineIterator,
                MedinaConfigurationParameterNames.SelectedDiagnosticLevel, "2");

            // Get the diagnostic backup age
            pointConfiguration.DiagnosticBackup = System.Convert.ToUInt16(
                ReadCapturedValue(
                    data, ref lineIterator,
                    MedinaConfigurationParameterNames.DiagnosticBackup));


            // The trend backup key is optional. Both spellings are checked on the current line,
            // and the current key is preferred over the legacy one. Direct indexing means the
            // diagnostic section must not be the end of the array.
            if (IsEnabledSetting(data[lineIterator], MedinaConfigurationParameterNames.TrendBackup))
            {
                // There's the optional trend backup age for those POINTs configured with one
                pointConfiguration.TrendBackup = System.Convert.ToUInt16(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        MedinaConfigurationParameterNames.TrendBackup));
            }
            else if (IsEnabledSetting(data[lineIterator], trendBackupParameter))
            {
                // This message is specifically only for generation one/two POINTs, where there is no trend log
                logger.Warn("Configuration file ignored redundant " + trendBackupParameter + " found at line " +
                               (lineIterator + minimumConfigurationLines) + ": " + 
                               "POINT type only contains diagnostic log");
                // Even after the warning, the legacy value is still read and stored, so the line
                // is consumed and TrendBackup is set.
                pointConfiguration.TrendBackup = System.Convert.ToUInt16(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        trendBackupParameter));
            }

            return lineIterator;
        }

        /// <summary>
        /// Reads the comms and modem section starting at the given index and returns the index
        /// after the last value consumed. Mandatory reads happen unconditionally in the order
        /// below. Each optional check looks only at the current line, so an optional key is
        /// recognised only at its own place in this sequence.
        /// </summary>
        private static int ReadModemSettings(string[] data, int lineInditerator, PointConfiguration pointConfiguration)
        {
            int lineIterator = lineInditerator;

            // Comms timing details
            pointConfiguration.CommsInterval = new TimeSpan(
                TimeSpan.TicksPerHour * System.Convert.ToInt64(ReadCapturedValue(
                    data, ref lineIterator,
                    MedinaConfigurationParameterNames.CommsInterval)));
            
            // If the key's value is missing, it falls back to the "any" value, which is then
            // handled by the branch below.
            string commsAlignment = ReadCapturedValue(
                data, ref lineIterator,
                MedinaConfigurationParameterNames.CommsAlignment, MedinaConfigurationParameterNames.CommsAlignmentValueAny);
            if ( MedinaConfigurationParameterNames.CommsAlignmentValueAny == commsAlignment)
            {
                pointConfiguration.CommsAlignmentDontCare = true;
                // With no alignment required, the current UTC time is stored only as a
                // placeholder. CommsAlignmentDontCare tells users of the configuration to ignore
                // it.
                pointConfiguration.CommsAlignment = DateTime.UtcNow;
            }
            else
            {
                pointConfiguration.CommsAlignmentDontCare = false;
                long commsOffset;
                if (long.TryParse(commsAlignment, out commsOffset))
                {
                    // Any other value must parse as a long tick offset, which is converted with
                    // hour alignment. Non-numeric text stops parsing with a
                    // ConfigFileFormatException.
                    pointConfiguration.CommsAlignment = ConvertTicksToDateTime( commsOffset, AlignmentMode.Hour); 
                } 
                else
                {
                    throw new ConfigFileFormatException("Unsupported comms alignment value: ", data[lineInditerator]);
                }
            }

            // Only more modern POINTs have dynamic dial-in capability, defaulting to sensible parameters
            if (dynamicDialInIntervalParameter == data[lineIterator])
            {
                // The dial-in interval is given in minutes, unlike the comms interval, which is in
                // hours.
                pointConfiguration.DynamicDialInInterval = new TimeSpan(
                    TimeSpan.TicksPerMinute * System.Convert.ToInt64(ReadCapturedValue(
                        data, ref lineIterator,
                        dynamicDialInIntervalParameter)));
            }

            // reedSwitchCausesContactParameter is true if the refit reed switch is set to cause a contact
            if (reedSwitchCausesContactParameter == data[lineIterator])
            {
                // The flag becomes true only when the captured value equals ModemPowerHighWhenSet.
                // Any other value, including the ModemPowerLowWhenSet default, gives false.
                pointConfiguration.ReedSwitchCausesContact = System.Convert.ToBoolean( ModemPowerHighWhenSet ==
                    ReadCapturedValue(
                        data, ref lineIterator,
                        reedSwitchCausesContactParameter, ModemPowerLowWhenSet));
            }

            // modem power parameters
            int modemPowerType = System.Convert.ToUInt16(
                ReadCapturedValue(
                    data, ref lineIterator,
                    modemPowerSelectedParameter, modemPowerLowWhenSet));
            switch (modemPowerType)
            {
                case 0:
                    pointConfiguration.ModemPowerSelected =
                        modemPowerNormalWhenSet;
                    break;
                case 1:
                    pointConfiguration.ModemPowerSelected =
                        modemPowerLowWhenSet;
                    break;
                case 2:
                    pointConfiguration.ModemPowerSelected =
                        modemPowerHighWhenSet;
                    break;
                default:
                    throw new ConfigFileFormatException("Unrecognised modem power type " + modemPowerType, data[lineIterator]);
            }

            // modem type
            if( modemTypeParameter == data[lineIterator])
            {
                // The modem type is stored as a direct integer cast to ModemType.
                pointConfiguration.Modem = (ModemType)System.Convert.ToInt32( 
                    ReadCapturedValue( 
                        data, ref lineIterator,
                        modemTypeParameter ));
            }

            // media settings
            string media = ReadCapturedValue(
                data, ref lineIterator,
                selectedMediaParameter);
            // The string switch is case-sensitive. Both Gsm and Ethernet map to GSMPrefixTitle,
            // and a null or unknown value falls to default and throws.
            switch (media)
            {
                
                case ("Sms"):
                    pointConfiguration.SelectedMedia = SMSPrefixTitle;
                    break;
                case (MedinaConfigurationParameterNames.MedinaConfigurationParameterValue.Http):
                    pointConfiguration.SelectedMedia = HTTPPrefixTitle;
                    break;
                case (MedinaConfigurationParameterNames.MedinaConfigurationParameterValue.Gsm):
                case (MedinaConfigurationParameterNames.MedinaConfigurationParameterValue.Ethernet):
                    pointConfiguration.SelectedMedia = GSMPrefixTitle;
                    break;
                default:
                    throw new ConfigFileFormatException("Unrecognised selected media " + media + " expected SMS | HTTP | IP",
                        data[lineIterator]);
            }

            // Access point name 
            pointConfiguration.ApnName = ReadCapturedValue(
                data, ref lineIterator,
                apnNameParameter);

            // Username for APN
            pointConfiguration.ApnUserName = ReadCapturedValue(
                data, ref lineIterator,
                apnUserNameParameter);

            // Password for APN
            pointConfiguration.ApnPassword = ReadCapturedValue(
                data, ref lineIterator,
                apnPasswordParameter);

            // The legacy POINTs default to configured antenna
            if (antennaSelectionParameter == data[lineIterator])
            {
                pointConfiguration.AntennaSelection = (AntennaSelectionType)System.Convert.ToInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        antennaSelectionParameter));
            }

            // The legacy POINTs do not have this parameters, so we take the old default regardless if not in the file
            if (signalStrengthThresholdParameter == data[lineIterator])
            {
                pointConfiguration.SignalStrengthThreshold =
                    System.Convert.ToUInt16(
                        ReadCapturedValue(
                            data, ref lineIterator,
                            signalStrengthThresholdParameter));
            }
            else if (pointConfiguration.SignalStrengthThresholdRequired)
            {
                // When the threshold is absent but required, only a warning is logged and the
                // existing SignalStrengthThreshold is kept; nothing is thrown.
                logger.Warn("Missing " + signalStrengthThresholdParameter + " while " + antennaSelectionParameter +
                               " is set to " + pointConfiguration.AntennaSelection +
                               " so falling back to " + pointConfiguration.SignalStrengthThreshold);
            }

            // RF Band 
            if (radioBandParameter == data[lineIterator])
            {
                pointConfiguration.RadioBand = (RadioBandType)System.Convert.ToInt32(
                    ReadCapturedValue(
                                         data, ref lineIterator,
                                         radioBandParameter));
            }

            // Authentication
            if (authenticationParameter == data[lineIterator])
            {
                pointConfiguration.Authentication = (AuthenticationType)System.Convert.ToInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        authenticationParameter));
            }

            // Operator
            if (networkOperatorSelectionParameter == data[lineIterator])
            {
                pointConfiguration.NetworkOperatorSelection = (NetworkOperatorSelectionType)System.Convert.ToInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        networkOperatorSelectionParameter));
            }

            // Network Operator
            if (MedinaConfigurationParameterNames.NetworkOperator == data[lineIterator])
            {
                pointConfiguration.NetworkOperator = ReadCapturedValue(
                    data, ref lineIterator,
                    MedinaConfigurationParameterNames.NetworkOperator);
            }

             // At Command factor
            pointConfiguration.AtCommandTimeout = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    atCommandTimeoutParameter));
            // Deregistation factor
            pointConfiguration.DeregistrationTimeout = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    deregistrationTimeoutParameter));
            // At command retry
            pointConfiguration.AtCommandRetry = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    atCommandRetryParameter));

            // Registration factor
            pointConfiguration.RegistrationTimeout = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    registrationTimeoutParameter));
            // Connectuion Factor
            pointConfiguration.ConnectionRetry = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    connectionRetryParameter));

            // Overall timeout
            pointConfiguration.OverallTimeout = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    overallTimeoutParameter));

            // Power on
            pointConfiguration.PowerOn = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    powerOnParameter));
            // Power off
            pointConfiguration.PowerOff = System.Convert.ToUInt32(
                ReadCapturedValue(
                    data, ref lineIterator,
                    powerOffParameter));

            // Optional create socket timeout
            if (createSocketTimeoutParameter == data[lineIterator])
            {
                pointConfiguration.CreateSocketTimeout = System.Convert.ToUInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        createSocketTimeoutParameter));
            }

            // Optional start bearer
            if (startBearerTimeoutParameter == data[lineIterator])
            {
                pointConfiguration.StartBearerTimeout = System.Convert.ToUInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        startBearerTimeoutParameter));
            }

            // Optional create socket delay
            if (createSocketDelayParameter == data[lineIterator])
            {
                pointConfiguration.CreateSocketDelay = System.Convert.ToUInt32(
                    ReadCapturedValue(
                        data, ref lineIterator,
                        createSocketDelayParameter));
            }

            // The returned index points at the first line after the modem settings, for the
            // caller's next section.
            return lineIterator;
         }
        #endregion

       
    }
}
