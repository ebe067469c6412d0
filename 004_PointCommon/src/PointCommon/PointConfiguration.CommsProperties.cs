/*
 * Exposes the communications, FTP, modem, radio and timing settings of PointConfiguration as
 * properties, each reading and writing one private field whose name need not match the property
 * name. Most setters follow one pattern: when the new value differs from the stored one, they
 * store it, set Dirty to true and call OnPointConfigChanged with the property's name. Assigning an
 * equal value therefore changes nothing and raises nothing. LogFileFillingThreshold and
 * LogFileNoLongerFillingThreshold adjust each other so that, after either setter changes a value,
 * the no-longer-filling value is not above the filling value. SignalStrengthThresholdRequired is
 * computed from AntennaSelection, the two list properties are set without marking Dirty or
 * notifying, and IoConfiguration is read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Security;

namespace PointCommon
{
    public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Backed by witsLoggingDiscardMode. Enum equality decides whether anything happens, so
        /// setting the current mode leaves Dirty as it was and raises no event.
        /// </summary>
        public WitsLoggingDiscardModeType WitsLoggingDiscardMode
        {
            get
            {
                return witsLoggingDiscardMode;
            }
            set
            {
                if(witsLoggingDiscardMode != value)
                {
                    witsLoggingDiscardMode = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(WitsLoggingDiscardMode)));
                }
            }
        }
        /// <summary>
        /// Backed by retryCount. It pairs with LogFileNoLongerFillingThreshold, which is backed by
        /// connectionRetryLimit; the setters keep connectionRetryLimit at or below retryCount.
        /// </summary>
        public int LogFileFillingThreshold
        {
            get
            {
                return retryCount;
            }
            set
            {
                if(retryCount != value)
                {
                    // Lowering the filling threshold below the current no-longer-filling value
                    // pulls that value down with it. For example, with filling 10 and
                    // no-longer-filling 8, setting 5 leaves both at 5. Raising the threshold
                    // leaves connectionRetryLimit untouched.
                    if (connectionRetryLimit > value)
                    {
                        connectionRetryLimit = value;
                    }
                    retryCount = value;
                    Dirty = true;
                    // A second notification goes out under the name LogFileFillThreshold, so
                    // listeners bound to that name also re-read after retryCount changes.
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LogFileFillingThreshold)));
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LogFileFillThreshold)));
                }
            }
        }
        /// <summary>
        /// Backed by connectionRetryLimit, the lower member of the threshold pair. It must not
        /// exceed retryCount once this setter has run.
        /// </summary>
        public int LogFileNoLongerFillingThreshold
        {
            get
            {
                return connectionRetryLimit;
            }
            set
            {
                if(connectionRetryLimit != value)
                {
                    // Raising this value above the filling threshold pushes retryCount up to
                    // match. For example, with filling 10 and no-longer-filling 8, setting 12
                    // leaves both at 12. A lower or equal value leaves retryCount alone.
                    if (retryCount < value)
                    {
                        retryCount = value;
                    }
                    connectionRetryLimit = value;
                    Dirty = true;
                    // Three names are notified because the step above may have changed retryCount.
                    // Listeners of the filling threshold must re-read it even when only this
                    // property was assigned.
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LogFileNoLongerFillingThreshold)));
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LogFileFillingThreshold)));
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LogFileFillThreshold)));
                }
            }
        }
        /// <summary>
        /// Backed by smsCentreNumber. String != compares values ordinally, so a change in letter
        /// case alone counts as a change, and switching between null and empty also sets Dirty.
        /// </summary>
        public string Identifier
        {
            get
            {
                return smsCentreNumber;
            }
            set
            {
                if(smsCentreNumber != value)
                {
                    smsCentreNumber = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(Identifier)));
                }
            }
        }
        /// <summary>
        /// Backed by apnName, using the same ordinal value comparison as Identifier.
        /// </summary>
        public string CsvLocation
        {
            get
            {
                return apnName;
            }
            set
            {
                if(apnName != value)
                {
                    apnName = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CsvLocation)));
                }
            }
        }
        /// <summary>
        /// Backed by apnUser; the same ordinal comparison applies, so only an actual text change
        /// sets Dirty.
        /// </summary>
        public string UpdateLocation
        {
            get
            {
                return apnUser;
            }
            set
            {
                if(apnUser != value)
                {
                    apnUser = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(UpdateLocation)));
                }
            }
        }
        /// <summary>
        /// Backed by apnPassword, held as a plain string and compared by value like the other
        /// string settings.
        /// </summary>
        public string FtpUserName
        {
            get
            {
                return apnPassword;
            }
            set
            {
                if(apnPassword != value)
                {
                    apnPassword = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(FtpUserName)));
                }
            }
        }
        /// <summary>
        /// SecureString does not overload equality, so this test compares references. Assigning a
        /// different instance with the same contents still sets Dirty and notifies, while editing
        /// the stored instance in place does neither. The getter returns the stored instance
        /// itself.
        /// </summary>
        public SecureString FtpPassword
        {
            get
            {
                return securePassword;
            }
            set
            {
                if(securePassword != value)
                {
                    securePassword = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(FtpPassword)));
                }
            }
        }

        /// <summary>
        /// Backed by ftpProtocol; enum equality decides whether the change is recorded.
        /// </summary>
        public FtpProtocolType FtpProtocol
        {
            get
            {
                return ftpProtocol;
            }
            set
            {
                if(ftpProtocol != value)
                {
                    ftpProtocol = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(FtpProtocol)));
                }
            }
        }
       
        /// <summary>
        /// IPEndPoint does not overload ==, so, as with FtpPassword, the change test is by
        /// reference. Setting Address or Port on the stored instance does not set Dirty or notify;
        /// only assigning a different instance does.
        /// </summary>
        public IPEndPoint FtpIpAddress
       {
           get
           {
               return remoteEndPoint;
           }
           set
           {
               if(remoteEndPoint != value)
               {
                   remoteEndPoint = value;
                   Dirty = true;
                   OnPointConfigChanged(new PropertyChangedEventArgs(nameof(FtpIpAddress)));
               }
           }
       }

        /// <summary>
        /// Backed by smsRecipients. Unlike the other settable properties, the setter replaces the
        /// list unconditionally, without setting Dirty or raising a notification. Items added or
        /// removed through the returned list are not tracked either.
        /// </summary>
        public List<string> ModemPower
        {
            get
            {
                return smsRecipients;
            }
            set
            {
                smsRecipients = value;
            }
        }
        /// <summary>
        /// Backed by ftpDirectory. It holds the chosen entry as a free string, and nothing here
        /// checks that the string appears in ModemPower.
        /// </summary>
        public string ModemPowerSelected
        {
            get
            {
                return ftpDirectory;
            }
            set
            {
                if(ftpDirectory != value)
                {
                    ftpDirectory = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ModemPowerSelected)));
                }
            }
        }
        /// <summary>
        /// Backed by reconnectInterval. TimeSpan compares by tick count, so assigning 60 seconds
        /// over 1 minute is no change and raises nothing.
        /// </summary>
        public TimeSpan CommsInterval
        {
            get
            {
                return reconnectInterval;
            }
            set
            {
                if(reconnectInterval != value)
                {
                    reconnectInterval = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CommsInterval)));
                }
            }
        }
        /// <summary>
        /// Backed by pollInterval, compared by ticks like CommsInterval; zero and negative spans
        /// are accepted.
        /// </summary>
        public TimeSpan DynamicDialInInterval
        {
            get
            {
                return pollInterval;
            }
            set
            {
                if (pollInterval != value)
                {
                    pollInterval = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(DynamicDialInInterval)));
                }
            }
        }
        /// <summary>
        /// Backed by isFtpPassiveMode; only a real flip of the flag sets Dirty.
        /// </summary>
        public bool CommsAlignmentDontCare
        {
            get
            {
                return isFtpPassiveMode;
            }
            set
            {
                if(isFtpPassiveMode!=value)
                {
                    isFtpPassiveMode = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CommsAlignmentDontCare)));
                }
            }
        }
        /// <summary>
        /// Backed by isGprsEnabled; only a real flip of the flag sets Dirty.
        /// </summary>
        public bool ReedSwitchCausesContact
        {
            get
            {
                return isGprsEnabled;
            }
            set
            {
                if( isGprsEnabled!=value)
                {
                    isGprsEnabled = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ReedSwitchCausesContact)));
                }
            }
      }

        /// <summary>
        /// Backed by lastSyncTime. DateTime equality compares ticks and ignores Kind, so replacing
        /// a local time with a UTC time of the same tick count is not treated as a change.
        /// </summary>
        public DateTime CommsAlignment
        {
            get
            {
                return lastSyncTime;
            }
            set
            {
                if(lastSyncTime != value)
                {
                    lastSyncTime = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CommsAlignment)));
                }
            }
        }

        /// <summary>
        /// Backed by gprsApnList. Like ModemPower, the list is replaced without setting Dirty or
        /// notifying, and edits through the returned list are not tracked.
        /// </summary>
        public List<string> Media
        {
            get
            {
                return gprsApnList;
            }
            set
            {
                gprsApnList = value;
            }
        }
        /// <summary>
        /// Backed by gsmOperatorCode. Nothing here checks that the selected string is one of the
        /// entries in Media.
        /// </summary>
        public string SelectedMedia
        {
            get
            {
                return gsmOperatorCode;
            }
            set
            {
                if(gsmOperatorCode != value)
                {
                    gsmOperatorCode = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(SelectedMedia)));
                }
            }
        }
        /// <summary>
        /// Backed by gsmNumbers. The change test uses GsmNumberCollection's != operator, and edits
        /// to the collection's contents do not pass through this setter.
        /// </summary>
        public GsmNumberCollection GsmNumbers
        {
            get
            {
                return gsmNumbers;
            }
            set
            {
                if(gsmNumbers != value)
                {
                    gsmNumbers = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(GsmNumbers)));
                }
            }
        }
        /// <summary>
        /// Backed by gprsNumbers. As with GsmNumbers, only assigning a collection that compares
        /// unequal marks the configuration dirty.
        /// </summary>
        public GprsNumberCollection GprsNumbers
        {
            get
            {
                return gprsNumbers;
            }
            set
            {
                if(gprsNumbers != value)
                {
                    gprsNumbers = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(GprsNumbers)));
                }
            }
        }
        /// <summary>
        /// Backed by primaryServerUrl, compared ordinally by value.
        /// </summary>
        public string ApnName
        {
            get
            {
                return primaryServerUrl;
            }
            set
            {
                if(primaryServerUrl != value)
                {
                    primaryServerUrl = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ApnName)));
                }
            }
        }
        /// <summary>
        /// Backed by secondaryServerUrl, compared ordinally by value.
        /// </summary>
        public string ApnUserName
        {
            get
            {
                return secondaryServerUrl;
            }
            set
            {
                if(secondaryServerUrl != value)
                {
                    secondaryServerUrl = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ApnUserName)));
                }
            }
        }
        /// <summary>
        /// Backed by backupServerUrl, held as a plain string and compared ordinally by value.
        /// </summary>
        public string ApnPassword
        {
            get
            {
                return backupServerUrl;
            }
            set
            {
                if(backupServerUrl != value)
                {
                    backupServerUrl = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ApnPassword)));
                }
            }
        }
        /// <summary>
        /// Backed by antennaSelection. Changing it also alters the result of
        /// SignalStrengthThresholdRequired.
        /// </summary>
        public AntennaSelectionType AntennaSelection
        {
            get
            {
                return antennaSelection;
            }
            set
            {
                if(antennaSelection != value)
                {
                    antennaSelection = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(AntennaSelection)));
                    // SignalStrengthThresholdRequired has no setter and no field of its own. This
                    // extra notification is the only way its listeners learn that the computed
                    // value may have changed.
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(SignalStrengthThresholdRequired)));
                }
            }
        }
        /// <summary>
        /// Read-only and derived. External selects c_extSighnalStrengthRequired, and every other
        /// AntennaSelectionType value falls through to c_intSighnalStrengthRequired.
        /// </summary>
        public bool  SignalStrengthThresholdRequired
        {
            get 
            {
                if (AntennaSelection == AntennaSelectionType.External)
                {
                    return c_extSighnalStrengthRequired;
                }
                else
                {
                    return c_intSighnalStrengthRequired; 
                }
            }
        }
        /// <summary>
        /// Backed by signalThreshold. The setter accepts any uint with no range check, whatever
        /// SignalStrengthThresholdRequired returns.
        /// </summary>
        public uint SignalStrengthThreshold
        {
            get
            {
                return signalThreshold;
            }
            set
            {
                if(signalThreshold != value)
                {
                    signalThreshold = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(SignalStrengthThreshold)));
                }
            }
        }
        /// <summary>
        /// Backed by radioBand; enum equality decides whether the change is recorded.
        /// </summary>
        public RadioBandType RadioBand
        {
            get
            {
                return radioBand;
            }
            set
            {
                if(radioBand != value)
                {
                    radioBand = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(RadioBand)));
                }
            }
        }
        /// <summary>
        /// Backed by authenticationType; enum equality decides whether the change is recorded.
        /// </summary>
        public AuthenticationType Authentication
        {
            get
            {
                return authenticationType;
            }
            set
            {
                if(authenticationType != value)
                {
                    authenticationType = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(Authentication)));
                }
            }
        }
        /// <summary>
        /// Backed by _networkOperatorSelection; enum equality decides whether the change is
        /// recorded.
        /// </summary>
        public NetworkOperatorSelectionType NetworkOperatorSelection
        {
            get
            {
                return _networkOperatorSelection;
            }
            set
            {
                if(_networkOperatorSelection != value)
                {
                    _networkOperatorSelection = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(NetworkOperatorSelection)));
                }
            }
        }
        /// <summary>
        /// Backed by simPin, held as a string and compared ordinally by value.
        /// </summary>
        public string NetworkOperator
        {
            get
            {
                return simPin;
            }
            set
            {
                if(simPin != value)
                {
                    simPin = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(NetworkOperator)));
                }
            }
        }
        /// <summary>
        /// Backed by txPowerLevel. Like every uint setting from here on, the setter stores any
        /// value from 0 to uint.MaxValue without a range check.
        /// </summary>
        public uint DeregistrationTimeout
        {
            get
            {
                return txPowerLevel;
            }
            set
            {
                if(txPowerLevel != value)
                {
                    txPowerLevel = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(DeregistrationTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by rxGainLevel.
        /// </summary>
        public uint AtCommandRetry
        {
            get
            {
                return rxGainLevel;
            }
            set
            {
                if(rxGainLevel != value)
                {
                    rxGainLevel = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(AtCommandRetry)));
                }
            }
        }
        /// <summary>
        /// Backed by maxPacketSize.
        /// </summary>
        public uint RegistrationTimeout
        {
            get
            {
                return maxPacketSize;
            }
            set
            {
                if(maxPacketSize != value)
                {
                    maxPacketSize = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(RegistrationTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by minPacketSize. Nothing here keeps it at or below RegistrationTimeout, which is
        /// backed by maxPacketSize.
        /// </summary>
        public uint ConnectionRetry
        {
            get
            {
                return minPacketSize;
            }
            set
            {
                if(minPacketSize != value)
                {
                    minPacketSize= value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ConnectionRetry)));
                }
            }
        }
        /// <summary>
        /// Backed by packetRetryLimit.
        /// </summary>
        public uint AtCommandTimeout
        {
            get
            {
                return packetRetryLimit;
            }
            set
            {
                if(packetRetryLimit != value)
                {
                    packetRetryLimit = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(AtCommandTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by channelCount.
        /// </summary>
        public uint OverallTimeout
        {
            get
            {
                return channelCount;
            }
            set
            {
                if(channelCount != value)
                {
                    channelCount = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(OverallTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by frameCount. It is set independently of PowerOff, with no ordering between the
        /// two values.
        /// </summary>
        public uint PowerOn
        {
            get
            {
                return frameCount;
            }
            set
            {
                if(frameCount != value)
                {
                    frameCount = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(PowerOn)));
                }
            }
        }
        /// <summary>
        /// Backed by bufferSize.
        /// </summary>
        public uint PowerOff
        {
            get
            {
                return bufferSize;
            }
            set
            {
                if(bufferSize != value)
                {
                    bufferSize = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(PowerOff)));
                }
            }
        }
        /// <summary>
        /// Backed by heartbeatInterval. The comparison is by ticks, and zero or negative spans are
        /// stored as given.
        /// </summary>
        public TimeSpan ShortRetryDelay
        {
            get
            {
                return heartbeatInterval;
            }
            set
            {
                if(value != heartbeatInterval)
                {
                    heartbeatInterval = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ShortRetryDelay)));
                }
            }
        }
        /// <summary>
        /// Backed by statusInterval. Nothing relates it to ShortRetryDelay, so it may be set
        /// shorter than that value.
        /// </summary>
        public TimeSpan LongRetryDelay
        {
            get
            {
                return statusInterval;
            }
            set
            {
                if(value != statusInterval)
                {
                    statusInterval = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LongRetryDelay)));
                }
            }
        }

        /// <summary>
        /// Backed by sequenceNumber; any uint is stored.
        /// </summary>
        public uint ShortRetry
        {
            get
            {
                return sequenceNumber;
            }
            set
            {
                if(sequenceNumber != value)
                {
                    sequenceNumber = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(ShortRetry)));
                }
            }
        }
        /// <summary>
        /// Backed by dataTimeout, compared by ticks like the other TimeSpan settings.
        /// </summary>
        public TimeSpan HoldOffTimer
        {
            get
            {
                return dataTimeout;
            }
            set
            {
                if(value != dataTimeout)
                {
                    dataTimeout = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(HoldOffTimer)));
                }
            }
        }
        /// <summary>
        /// Backed by errorCount.
        /// </summary>
        public uint FirstPollTimeout
        {
            get
            {
                return errorCount;
            }
            set
            {
                if(errorCount != value)
                {
                    errorCount = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(FirstPollTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by warningCount. It is set independently of FirstPollTimeout, with no ordering
        /// between the two values.
        /// </summary>
        public uint LastPollTimeout
        {
            get
            {
                return warningCount;
            }
            set
            {
                if(warningCount != value)
                {
                    warningCount = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(LastPollTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by resetCount.
        /// </summary>
        public uint CreateSocketTimeout
        {
            get
            {
                return resetCount;
            }
            set
            {
                if(resetCount != value)
                {
                    resetCount = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CreateSocketTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by uptimeSeconds.
        /// </summary>
        public uint StartBearerTimeout
        {
            get
            {
                return uptimeSeconds;
            }
            set
            {
                if(uptimeSeconds != value)
                {
                    uptimeSeconds = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(StartBearerTimeout)));
                }
            }
        }
        /// <summary>
        /// Backed by maxRetainedRecords; any uint is stored.
        /// </summary>
        public uint CreateSocketDelay
        {
            get
            {
                return maxRetainedRecords;
            }
            set
            {
                if(maxRetainedRecords != value)
                {
                    maxRetainedRecords = value;
                    Dirty = true;
                    OnPointConfigChanged(new PropertyChangedEventArgs(nameof(CreateSocketDelay)));
                }
            }
        }
        
        /// <summary>
        /// Read-only. It returns the stored ioConfiguration, so nothing in this property sets Dirty
        /// or raises a notification for it.
        /// </summary>
        public IoConfiguration IoConfiguration
        {
            get
            {
                return ioConfiguration;
            }
        }

    }
}
