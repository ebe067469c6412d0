/*
 * Declares the backing state of an abstract configuration class that advertises property-change
 * notification through INotifyPropertyChanged and per-property validation messages through
 * IDataErrorInfo. None of the fields has an initializer, so the lists, collections, strings,
 * endpoint and scaling objects start as null, and numeric, boolean and enum fields start at their
 * zero value.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using Medina;

using log4net;
using log4net.Core;

using PointCommon;

#endregion // Using Directives


namespace PointCommon {
	public abstract partial class PointConfiguration: INotifyPropertyChanged, IDataErrorInfo {
		#region PointConfiguration Members

		#region Fields

		/// <summary>
		/// Private delegate of the standard change-notification type; it stays null until a handler
		/// is assigned or combined into it, so any invocation has to allow for null.
		/// </summary>
		private PropertyChangedEventHandler pointConfigChangedHandler;

		/// <summary>
		/// Public and writable, unlike the private pccVersion below, so assigning it directly
		/// raises no change notification.
		/// </summary>
		public int PccVersionLatest;
		private bool isLoaded;
		private int pccVersion;
		private StackType stackState;
		private ModemType modemType;
		/// <summary>
		/// All five ports are ushort, so each is limited to 0 through 65535 and reads as 0 until
		/// set.
		/// </summary>
		private ushort primaryPort;
		private ushort secondaryPort;
		private ushort tertiaryPort;
		private ushort quaternaryPort;
		private ushort quinaryPort;
		private bool isTimeSynchronized;
		private bool isAutoRestart;
		private TimeAdjustmentMethodType timeAdjustmentMethod;
		private ushort batteryWarningLevel;
		/// <summary>
		/// Byte totals are ulong, so they cannot go negative and wrap only after
		/// 18446744073709551615.
		/// </summary>
		private ulong totalBytesSent;
		private bool isLoggingEnabled;
		private ulong totalBytesReceived;
		private ulong lastMessageTicks;
		/// <summary>
		/// These intervals and timeouts are stored as raw ulong counts, while reconnectInterval,
		/// pollInterval, heartbeatInterval, statusInterval and dataTimeout further down use
		/// TimeSpan.
		/// </summary>
		private ulong retryIntervalTicks;
		private ulong timeoutTicks;
		private bool isSessionOpen;
		private ulong sessionStartTicks;
		private ulong sessionEndTicks;
		private ulong connectTimeoutTicks;
		private ulong idleTimeoutTicks;
		private bool isCompressionEnabled;
		private ulong keepAliveTicks;
		private ulong reconnectDelayTicks;
		private ulong pollIntervalTicks;
		private ulong sampleIntervalTicks;
		private ulong archiveIntervalTicks;
		private ulong flushIntervalTicks;
		private ulong checkpointTicks;
		private ulong backoffTicks;
		private ulong maxWaitTicks;
		private string hostName;
		private string userName;
		private string deviceIdentifier;
		private WitsVersionType witsVersion;
		private BcfTypeType bcfType;
		private bool isDiscardEnabled;
		private string logFilePath;
		/// <summary>
		/// Public field like PccVersionLatest, so writes to it bypass any notification or
		/// validation.
		/// </summary>
		public bool ScaleBatteryLowVoltageProperties;
		private AnalogueScaling analogueScalingPrimary;
		private AnalogueScaling analogueScalingSecondary;
		private WitsLoggingDiscardModeType witsLoggingDiscardMode;
		private int retryCount;
		private int connectionRetryLimit;
		private string smsCentreNumber;
		private string apnName;
		private string apnUser;
		private string apnPassword;
		/// <summary>
		/// SecureString keeps its characters encrypted in memory and implements IDisposable, so an
		/// instance held here should be disposed when it is replaced or no longer needed.
		/// </summary>
		private SecureString securePassword;
		private FtpProtocolType ftpProtocol;
		/// <summary>
		/// Null until assigned, so code reading the address or port must check for null first.
		/// </summary>
		private IPEndPoint remoteEndPoint;
		private List<string> smsRecipients;
		private string ftpDirectory;
		private TimeSpan reconnectInterval;
		private TimeSpan pollInterval;
		private bool isFtpPassiveMode;
		private bool isGprsEnabled;
		private DateTime lastSyncTime;
		private List<string> gprsApnList;
		private string gsmOperatorCode;
		private GsmNumberCollection gsmNumbers;
		private GprsNumberCollection gprsNumbers;
		private string primaryServerUrl;
		private string secondaryServerUrl;
		private string backupServerUrl;
		private AntennaSelectionType antennaSelection;
		private uint signalThreshold;
		private RadioBandType radioBand;
		private AuthenticationType authenticationType;
		private NetworkOperatorSelectionType networkOperatorSelectionType;
		private string simPin;
		private uint txPowerLevel;
		private uint rxGainLevel;
		private uint maxPacketSize;
		private uint minPacketSize;
		private uint packetRetryLimit;
		private uint channelCount;
		private uint frameCount;
		private uint bufferSize;
		private TimeSpan heartbeatInterval;
		private TimeSpan statusInterval;
		private uint sequenceNumber;
		private TimeSpan dataTimeout;
		private uint errorCount;
		private uint warningCount;
		private uint resetCount;
		private uint uptimeSeconds;
		private uint maxRetainedRecords;
		private IoConfiguration ioConfiguration;
		private List<string> allowedCallers;
		private List<string> blockedCallers;
		/// <summary>
		/// Element types Group and Point are used as they stand; both lists are null until
		/// assigned.
		/// </summary>
		private List<Group> groups;
		private List<Point> points;
		private List<string> alarmRecipients;
		private string deviceLabel;
		private ushort analogueChannelCount;
		private ushort alarmCheckValue;
		private bool bootLoopEnabled;

		#endregion // Fields
		#endregion // PointConfiguration Members
	}
}
