/*
 * Holds a point configuration's protocol settings as properties that raise change notifications.
 * Most properties are backed by a private field. Most setters follow one sequence: compare with
 * the stored value, store the new one, assign Dirty from an embedded integer tested against zero,
 * then raise a notification whose property name comes from EmbeddedStringReader. Dirty raises its
 * own notification when it flips, so one assignment can produce two events, with Dirty's first.
 * Subscribers attach through PropertyChanged, which forwards to pointConfigChangedHandler. The
 * string indexer adds an IDataErrorInfo range check that depends on both SignalStrengthThreshold
 * and Modem.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using log4net;
using Localization;

namespace PointCommon
{
    //ReSharper disable InconsistentNaming
    public abstract partial class PointConfiguration : INotifyPropertyChanged, IDataErrorInfo
    //ReSharper restore InconsistentNaming
    {
        /// <summary>
        /// Static logger shared by every instance. It is keyed to the declaring type found through
        /// reflection, so the line names no type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Built once from the executing assembly's version. The major and minor numbers are joined
        /// as text with no separator, so version 4.2 gives "42" and version 1.10 gives "110".
        /// </summary>
        private static StringBuilder versionBuilder = new StringBuilder(Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + Assembly.GetExecutingAssembly().GetName().Version.Minor);

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The custom add and remove accessors store subscribers in pointConfigChangedHandler
        /// rather than in a field of the event itself. Anything raising that delegate therefore
        /// reaches handlers that were attached through this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { pointConfigChangedHandler += value; }
            remove { pointConfigChangedHandler -= value; }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Returning null reports no object-level error to binding. Every reported problem comes
        /// from the per-column indexer below.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Validates one property by name for IDataErrorInfo. An empty string means valid. Only the
        /// single column name read from the embedded string table is checked, so every other name
        /// returns empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;

                // The comparison uses ==, which is ordinal and case-sensitive. A null or
                // differently cased column name fails the match and is reported as valid.
                if (columnName == EmbeddedStringReader.ReadString(7086))
                {
                    // The lower bound is a fixed table entry. The upper bound depends on the
                    // current Modem: if the modem's integer value equals one stored constant, one
                    // maximum is used; otherwise another is used. Changing Modem alone can
                    // therefore turn a passing threshold into a failing one.
                    var smin = EmbeddedDataReader.ReadInt32(7427);
                    var smax = (int)Modem == EmbeddedDataReader.ReadInt32(7431) ? EmbeddedDataReader.ReadInt32(7435) : EmbeddedDataReader.ReadInt32(7439);
                    // Both bounds are inclusive. With bounds of, say, 10 and 30, a threshold of 10
                    // or 30 returns empty, while 9 or 31 produces the message.
                    if (SignalStrengthThreshold > smax || SignalStrengthThreshold < smin)
                    {
                        // The message joins three embedded text fragments around the two bounds.
                        // The bounds are inserted with their default integer formatting.
                        result = EmbeddedStringReader.ReadString(7133) + smin + EmbeddedStringReader.ReadString(7220) + smax + EmbeddedStringReader.ReadString(6069);
                    }
                }

                return result;
            }
        }

        #endregion

        /// <summary>
        /// Reads and writes isLoaded directly. The setter raises a notification only when the flag
        /// actually changes. The other setters may assign Dirty the same value repeatedly, and
        /// those repeats cause no extra events.
        /// </summary>
        public bool Dirty
        {
            get { return isLoaded; }
            set
            {
                if (isLoaded != value)
                {
                    isLoaded = value;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7227)));
                }
            }
        }

        /// <summary>
        /// An integer setter with no range check, so any int value, including negatives, is stored.
        /// </summary>
        public int PccVersion
        {
            get { return pccVersion; }
            set
            {
                if (pccVersion != value)
                {
                    pccVersion = value;
                    // Dirty is not set from a literal. It takes a value from the embedded data
                    // table tested against zero, and each setter reads its own entry. Dirty is
                    // assigned before this property's own notification, so a listener reacting to
                    // the PccVersion event already sees the updated flag.
                    Dirty = EmbeddedDataReader.ReadInt32(7467) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7238)));
                }
            }
        }

        /// <summary>
        /// Enum equality compares underlying values. An undefined numeric value cast to StackType
        /// still counts as a change and is stored as given.
        /// </summary>
        public StackType Stack
        {
            get { return stackState; }
            set
            {
                if (stackState != value)
                {
                    stackState = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7471) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7259)));
                }
            }
        }

        /// <summary>
        /// Besides raising its own notification, a change here moves the upper bound that the
        /// indexer applies to SignalStrengthThreshold. Only this property's name is announced.
        /// </summary>
        public ModemType Modem
        {
            get { return modemType; }
            set
            {
                if (modemType != value)
                {
                    modemType = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7475) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7270)));
                }
            }
        }

        /// <summary>
        /// The ushort setters store any value from 0 to 65535. Nothing in this class range-checks
        /// them, and the indexer covers none of them.
        /// </summary>
        public ushort MedinaGroup
        {
            get { return primaryPort; }
            set
            {
                if (primaryPort != value)
                {
                    // The value is stored before Dirty and the notification are updated, so
                    // handlers reading the property see the new value.
                    primaryPort = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7479) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7281)));
                }
            }
        }

        public ushort MedinaAddress
        {
            get { return secondaryPort; }
            set
            {
                if (secondaryPort != value)
                {
                    secondaryPort = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7483) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7304)));
                }
            }
        }

        /// <summary>
        /// The comparison first is what lets a binding write back an unchanged value without
        /// producing a Dirty update or an event.
        /// </summary>
        public ushort Dnp3SourceId
        {
            get { return tertiaryPort; }
            set
            {
                if (tertiaryPort != value)
                {
                    tertiaryPort = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7487) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7331)));
                }
            }
        }

        public ushort Dnp3DestinationId
        {
            get { return quaternaryPort; }
            set
            {
                if (quaternaryPort != value)
                {
                    quaternaryPort = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7491) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7356)));
                }
            }
        }


        /// <summary>
        /// Follows the same compare, store, mark-dirty and notify sequence as the other ushort
        /// properties.
        /// </summary>
        public ushort TrendBackup
        {
            get { return quinaryPort; }
            set
            {
                if (quinaryPort != value)
                {
                    quinaryPort = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7495) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7391)));
                }
            }
        }

        /// <summary>
        /// Boolean setters use the same guard. Writing true twice raises events only on the first
        /// write.
        /// </summary>
        public bool LogDnp3
        {
            get { return isTimeSynchronized; }
            set
            {
                if (isTimeSynchronized != value)
                {
                    isTimeSynchronized = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7499) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7414)));
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours, this setter stores the value without comparing it. It neither
        /// touches Dirty nor raises a notification, so bound views are not told when the value
        /// changes in code.
        /// </summary>
        public bool EventTest
        {
            get { return isAutoRestart; }
            set { isAutoRestart = value; }
        }

        /// <summary>
        /// Enum setter following the common sequence; as with Stack, undefined numeric values are
        /// accepted.
        /// </summary>
        public TimeAdjustmentMethodType TimeAdjustmentMethod
        {
            get { return timeAdjustmentMethod; }
            set
            {
                if (timeAdjustmentMethod != value)
                {
                    timeAdjustmentMethod = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7503) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7429)));
                }
            }
        }

        /// <summary>
        /// Same ushort pattern: no validation, and notification only on an actual change.
        /// </summary>
        public ushort Sample
        {
            get { return batteryWarningLevel; }
            set
            {
                if (batteryWarningLevel != value)
                {
                    batteryWarningLevel = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7507) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7470)));
                }
            }
        }

        /// <summary>
        /// ulong setters have no range check. Any value from 0 to ulong.MaxValue is stored exactly
        /// as given.
        /// </summary>
        public ulong ClockValid
        {
            get { return totalBytesSent; }
            set
            {
                if (totalBytesSent != value)
                {
                    totalBytesSent = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7511) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7483)));
                }
            }
        }

        /// <summary>
        /// The notification name comes from the embedded string table rather than from nameof. A
        /// listener matching on property names must use whatever text that entry returns.
        /// </summary>
        public bool SelfAddress
        {
            get { return isLoggingEnabled; }
            set
            {
                if (isLoggingEnabled != value)
                {
                    isLoggingEnabled = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7515) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7504)));
                }
            }
        }

        /// <summary>
        /// Same ulong pattern. An equal value is ignored completely, so neither Dirty nor any event
        /// changes.
        /// </summary>
        public ulong ApplicationConfirmTimeout
        {
            get { return totalBytesReceived; }
            set
            {
                if (totalBytesReceived != value)
                {
                    totalBytesReceived = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7519) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7527)));
                }
            }
        }

        public ulong FileTransferTimeout
        {
            get { return lastMessageTicks; }
            set
            {
                if (lastMessageTicks != value)
                {
                    lastMessageTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7523) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7578)));
                }
            }
        }

        /// <summary>
        /// Each ulong property reads its own entry from the embedded data table for Dirty. Which of
        /// these settings mark the configuration dirty is decided by that table, not by this code.
        /// </summary>
        public ulong OutputSelectTimeout
        {
            get { return retryIntervalTicks; }
            set
            {
                if (retryIntervalTicks != value)
                {
                    retryIntervalTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7527) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7617)));
                }
            }
        }

        public ulong ConcurrentSelectOperates
        {
            get { return timeoutTicks; }
            set
            {
                if (timeoutTicks != value)
                {
                    timeoutTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7531) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7656)));
                }
            }
        }

        /// <summary>
        /// Boolean setter following the common guarded sequence.
        /// </summary>
        public bool EnableUnsolicitedMessages
        {
            get { return isSessionOpen; }
            set
            {
                if (isSessionOpen != value)
                {
                    isSessionOpen = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7535) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7705)));
                }
            }
        }

        public ulong UnsolicitedRetryNumber
        {
            get { return sessionStartTicks; }
            set
            {
                if (sessionStartTicks != value)
                {
                    sessionStartTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7539) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7756)));
                }
            }
        }

        /// <summary>
        /// Same ulong pattern; the stored number is used as given, without conversion or clamping.
        /// </summary>
        public ulong UnsolicitedRetryDelay
        {
            get { return sessionEndTicks; }
            set
            {
                if (sessionEndTicks != value)
                {
                    sessionEndTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7543) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7801)));
                }
            }
        }

        public ulong UnsolicitedOfflineRetry
        {
            get { return connectTimeoutTicks; }
            set
            {
                if (connectTimeoutTicks != value)
                {
                    connectTimeoutTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7547) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7844)));
                }
            }
        }

        public ulong UnsolicitedConfirmTimeout
        {
            get { return idleTimeoutTicks; }
            set
            {
                if (idleTimeoutTicks != value)
                {
                    idleTimeoutTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7551) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7891)));
                }
            }
        }

        /// <summary>
        /// Boolean setter; toggling it back and forth raises one notification per actual change.
        /// </summary>
        public bool EventBufferOverflowContactsMaster
        {
            get { return isCompressionEnabled; }
            set
            {
                if (isCompressionEnabled != value)
                {
                    isCompressionEnabled = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7555) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(7942)));
                }
            }
        }

        /// <summary>
        /// Same ulong pattern as the other timing and count settings above.
        /// </summary>
        public ulong Class1MaxEvents
        {
            get { return keepAliveTicks; }
            set
            {
                if (keepAliveTicks != value)
                {
                    keepAliveTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7559) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8009)));
                }
            }
        }

        public ulong Class1UnsolicitedDelay
        {
            get { return reconnectDelayTicks; }
            set
            {
                if (reconnectDelayTicks != value)
                {
                    reconnectDelayTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7563) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8040)));
                }
            }
        }

        public ulong Class2UnsolicitedDelay
        {
            get { return pollIntervalTicks; }
            set
            {
                if (pollIntervalTicks != value)
                {
                    pollIntervalTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7567) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8085)));
                }
            }
        }

        /// <summary>
        /// Follows the shared sequence, so changing this value can also fire a Dirty notification
        /// before its own.
        /// </summary>
        public ulong Class3UnsolicitedDelay
        {
            get { return sampleIntervalTicks; }
            set
            {
                if (sampleIntervalTicks != value)
                {
                    sampleIntervalTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7571) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8130)));
                }
            }
        }

        public ulong Class1UnsolicitedHoldTime
        {
            get { return archiveIntervalTicks; }
            set
            {
                if (archiveIntervalTicks != value)
                {
                    archiveIntervalTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7575) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8175)));
                }
            }
        }

        public ulong Class2UnsolicitedHoldTime
        {
            get { return flushIntervalTicks; }
            set
            {
                if (flushIntervalTicks != value)
                {
                    flushIntervalTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7579) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8226)));
                }
            }
        }

        public ulong Class3UnsolicitedHoldTime
        {
            get { return checkpointTicks; }
            set
            {
                if (checkpointTicks != value)
                {
                    checkpointTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7583) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8277)));
                }
            }
        }

        /// <summary>
        /// Same ulong pattern; no relation to the other class limits is enforced between them.
        /// </summary>
        public ulong Class2MaxEvents
        {
            get { return backoffTicks; }
            set
            {
                if (backoffTicks != value)
                {
                    backoffTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7587) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8328)));
                }
            }
        }

        public ulong Class3MaxEvents
        {
            get { return maxWaitTicks; }
            set
            {
                if (maxWaitTicks != value)
                {
                    maxWaitTicks = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7591) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8359)));
                }
            }
        }

        /// <summary>
        /// String comparison uses value equality, so assigning an equal string raises nothing. Null
        /// and the empty string are different values, so switching between them counts as a change.
        /// No trimming or null check is applied.
        /// </summary>
        public string DeviceId
        {
            get { return hostName; }
            set
            {
                if (hostName != value)
                {
                    hostName = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7595) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8390)));
                }
            }
        }

        /// <summary>
        /// Same string pattern: compared by value and stored as given.
        /// </summary>
        public string DeviceName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7599) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8407)));
                }
            }
        }

        /// <summary>
        /// Same string pattern. A null value is stored and announced like any other change.
        /// </summary>
        public string DeviceLocation
        {
            get { return deviceIdentifier; }
            set
            {
                if (deviceIdentifier != value)
                {
                    deviceIdentifier = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7603) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8428)));
                }
            }
        }

        /// <summary>
        /// Enum setter following the common sequence.
        /// </summary>
        public WitsVersionType WitsVersion
        {
            get { return witsVersion; }
            set
            {
                if (witsVersion != value)
                {
                    witsVersion = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7607) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8457)));
                }
            }
        }

        /// <summary>
        /// Enum setter following the common sequence, with its own Dirty entry in the data table.
        /// </summary>
        public BcfTypeType BcfType
        {
            get { return bcfType; }
            set
            {
                if (bcfType != value)
                {
                    bcfType = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7611) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8480)));
                }
            }
        }

        /// <summary>
        /// Boolean setter following the guarded sequence.
        /// </summary>
        public bool FieldDeviceOnScan
        {
            get { return isDiscardEnabled; }
            set {
                if (isDiscardEnabled != value)
                {
                    isDiscardEnabled = value;
                    Dirty = EmbeddedDataReader.ReadInt32(7615) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8495)));
                }
            }
        }

        /// <summary>
        /// This setter raises its notification but never assigns Dirty. Changing it alone leaves
        /// the flag as it was.
        /// </summary>
        public string BcfVersion
        {
            get { return logFilePath; }
            set
            {
                if (logFilePath != value)
                {
                    logFilePath = value;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8530)));
                }
            }
        }

        /// <summary>
        /// Not backed by a plain field: the text is read and written through
        /// analogueScalingPrimary, passing ScaleBatteryLowVoltageProperties and false. The setter
        /// relies on the boolean that SetValue returns. Only when that result is true are Dirty and
        /// the notification updated; a false result leaves both untouched.
        /// </summary>
        public string BatteryLowVoltageThreshold
        {
            get { return analogueScalingPrimary.GetValue(ScaleBatteryLowVoltageProperties, false); }
            set
            {
                if (analogueScalingPrimary.SetValue(value, ScaleBatteryLowVoltageProperties, false))
                {
                    Dirty = EmbeddedDataReader.ReadInt32(7619) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8551)));
                }
            }
        }

        /// <summary>
        /// Uses the same scheme as the threshold, but through analogueScalingSecondary. Both
        /// properties pass the same ScaleBatteryLowVoltageProperties, and a notification is raised
        /// only when SetValue returns true.
        /// </summary>
        public string BatteryLowVoltageHysteresis
        {
            get { return analogueScalingSecondary.GetValue(ScaleBatteryLowVoltageProperties, false); }
            set
            {
                if (analogueScalingSecondary.SetValue(value, ScaleBatteryLowVoltageProperties, false))
                {
                    Dirty = EmbeddedDataReader.ReadInt32(7623) != 0;
                    OnPointConfigChanged(new PropertyChangedEventArgs(EmbeddedStringReader.ReadString(8604)));
                }
            }
        }
    }
}
