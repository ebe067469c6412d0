using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Medina;

namespace Solmevex
{
    /// <summary>
    /// Main user interface
    /// </summary>
    public partial class WindowMain : Window, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// True if the RTUs device mode is configured for current loop mode
        /// </summary>
        bool _DeviceConfiguredProperly = false;

        /// <summary>
        /// True if the RTU is in human data communications mode
        /// </summary>
        bool _InHumanMode = false;

        /// <summary>
        /// True if a device other than the RTU is connected to the computer's serial port
        /// </summary>
        bool _IsForeignDevicePresent = false;

        /// <summary>
        /// True while a request interval is being handled
        /// </summary>
        bool _IsHandlingRequestInterval = false;

        /// <summary>
        /// True if the connected RTU is not a Solmevex Model n
        /// </summary>
        bool _IsIncompatibleRtu;

        /// <summary>
        /// The connected RTU's firmware version string
        /// </summary>
        string _RtuFirmwareVersion;

        /// <summary>
        /// The connected RTU's hardware model string
        /// </summary>
        string _RtuHardwareModel;

        /// <summary>
        /// True if the communications port is connecting somehow to a device
        /// </summary>
        bool rtuSerialPortIsOpen = false;

        /// <summary>
        /// True if we are connected via a 71 cable to an RTU and we successfully established a session with the device
        /// </summary>
        bool _SessionIsEstablished = false;

        /// <summary>
        /// True if USB drivers and/or cable are properly installed
        /// </summary>
        bool _UsbAdapterIsPresent = false;

        /// <summary>
        /// True when all activity is to be ended
        /// </summary>
        bool _ExitAll = false;

        /// <summary>
        /// True while the devices are busy with a transaction
        /// </summary>
        bool _IsDevicesBusy = false;

        /// <summary>
        /// True while a temporary session is open
        /// </summary>
        bool _IsFauxSession = false;

        /// <summary>
        /// True if a setting was changed
        /// </summary>
        bool _IsSettingChange = false;

        /// <summary>
        /// True while a monitor update transaction is in progress
        /// </summary>
        bool _IsMonitorUpdateTransaction = false;

        /// <summary>
        /// True if the trends need to be configured
        /// </summary>
        public bool NeedToConfigureTrends;

        /// <summary>
        /// Number of log entries written
        /// </summary>
        int _LogCount;

        /// <summary>
        /// Time of the last communications activity
        /// </summary>
        DateTime _LastCommsTime;

        /// <summary>
        /// Window showing monitored values
        /// </summary>
        public WindowMonitor MonitorWindow;

        /// <summary>
        /// Window showing call progress
        /// </summary>
        public WindowCallProgress CallProgressWindow;

        /// <summary>
        /// Window for submersion calibration
        /// </summary>
        public WindowSubmersionCalibration SubmersionCalibrationWindow;

        /// <summary>
        /// Timer used to cancel a pending task
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _CancelTimer;

        /// <summary>
        /// Null until assigned. PointConfigFileSpec is derived from this object, so the two need to
        /// be kept in step.
        /// </summary>
        public PointCommon.PointConfiguration PointConfig;

        private SerialConnection serialPort;

        private USBClassLibrary.USBClass usbClass;

        public Medina.MedinaSession Session;

        /// <summary>
        /// The calculator and list windows start null. A WPF window cannot be shown again once
        /// closed, because Show throws InvalidOperationException, so a closed one has to be
        /// replaced with a new instance.
        /// </summary>
        private WindowBatteryLifeCalculator batteryLifeWindow;

        private WindowUploadTrends uploadTrendsWindow;

        private WindowPointsListSummary pointsListSummaryWindow;

        /// <summary>
        /// We want the user the know when we are connected to an RTU, using a '1980s' traffic light convention for return values
        /// </summary>
        public System.Windows.Threading.DispatcherTimer ConnectedStatusTimer;

        /// <summary>
        /// We want to know when we are inactive in the connected RTU mode
        /// </summary>
        public System.Windows.Threading.DispatcherTimer DeviceQueryTimer;

        /// <summary>
        /// Something to update status bar
        /// </summary>
        public System.Windows.Threading.DispatcherTimer StatusBarTimeIncrememter;

        /// <summary>
        /// Counts ticks toward the threshold below. Its value is a tick count, not a time, so the
        /// span it covers depends on the interval of the timer that advances it.
        /// </summary>
        private int _HalfInactivityTimerTick;

        /// <summary>
        /// Starts at 20 ticks. Changing the advancing timer's interval changes the real time this
        /// threshold represents.
        /// </summary>
        private int _ThresholdHalfInactivityTimerTicks = 20;

        /// <summary>
        /// The one licence object of the window: the constructor and Window_Loaded apply the stored
        /// key to it, and the Pro gates read its status. It lives as long as the window.
        /// </summary>
        private LogicNP.CryptoLicensing.CryptoLicense license = new LogicNP.CryptoLicensing.CryptoLicense("YOUR_VALIDATION_KEY");

        /// <summary>
        /// Communications mode of the connected RTU
        /// </summary>
        public string ConnectedRtuCommsMode;

        /// <summary>
        /// Null until a list is assigned, so reading it before then throws.
        /// </summary>
        private List<string> _NamesOfComputers;

        /// <summary>
        /// Actual file name of XML configuration file, derived from Configuration object's RTU description
        /// </summary>
        public string PointConfigFileSpec;

        /// <summary>
        /// Actual file name of the PCC file
        /// </summary>
        public string PccFileSpec;

        /// <summary>
        /// Actual file name of the diagnostics file
        /// </summary>
        public string DiagFileSpec;

        /// <summary>
        /// Enables save of monitor history to CSV file
        /// </summary>
        private bool _IsHistorySelected = false;

        /// <summary>
        /// Starts as Modbus RTU until some other stack type is assigned.
        /// </summary>
        private PointCommon.StackType _StackType = PointCommon.StackType.ModbusRtu;

        /// <summary>
        /// Configured points
        /// </summary>
        private List<PointCommon.Point> _Points;

        /// <summary>
        /// Name of the logging level in force: Default, Debug, Information, Warning or Error
        /// </summary>
        private string logLevel;

        /// <summary>
        /// Logging level kept while logging is suppressed, so it can be put back
        /// </summary>
        public string OldLoggingLevel;

        /// <summary>
        /// Logging level used while logging is suppressed
        /// </summary>
        public string SuppressedLoggingLevel = "Error";

        /// <summary>
        /// Stack of the connected RTU
        /// </summary>
        public PointCommon.StackType ConnectedRtuStack;

        /// <summary>
        /// True if the SLIP window is shown
        /// </summary>
        private bool showSlipWindow;

        /// <summary>
        /// Paces the next command after a query ID has passed through the RTU
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _waitForQueryIdFlush;

        /// <summary>
        /// True once a firmware download has started
        /// </summary>
        private bool _IsFirmwareDownload;

        /// <summary>
        /// True once a configuration (or command file) download has started
        /// </summary>
        private bool _IsConfigDownload;

        /// <summary>
        /// True once a configuration upload has started
        /// </summary>
        private bool fileTransferWasSuccessful_;

        /// <summary>
        /// True once a diagnostic file fetch has started
        /// </summary>
        private bool syncTime_;

        /// <summary>
        /// True while the calibration values are checked after a transfer
        /// </summary>
        private bool checkCV_;

        /// <summary>
        /// True when the uploaded file is to be checked on the next connection
        /// </summary>
        private bool checkFileTransferOnComplete_;

        /// <summary>
        /// True when the RTU is to be reset once the application transfer completes
        /// </summary>
        private bool appComplete;

        /// <summary>
        /// True when an operation completed and the RTU still needs its reset
        /// </summary>
        private bool operationComplete;

        /// <summary>
        /// True when the configuration transfer of the calibration values is to be set up
        /// </summary>
        private bool configComplete;

        /// <summary>
        /// True while the RTU is reset by the program
        /// </summary>
        private bool softRtuReset;

        /// <summary>
        /// True while the window must not be closed
        /// </summary>
        private bool canNotCloseWindow;

        /// <summary>
        /// True while a delayed close is pending
        /// </summary>
        private bool delayedClosing;

        /// <summary>
        /// True if the RTU holds the file last asked about
        /// </summary>
        private bool PemFileExists;

        /// <summary>
        /// Seconds counted for the trend transfer
        /// </summary>
        private int calibrationTimeout_;

        /// <summary>
        /// Index of the trend point configured next
        /// </summary>
        private int _TrendPointIndex;

        /// <summary>
        /// Ticks since the RTU time was last queried
        /// </summary>
        private int _TimeQueryTicks;

        /// <summary>
        /// Ticks since the RTU operational state was last queried
        /// </summary>
        private int _StateQueryTicks;
        #endregion Fields

        #region Properties
        /// <summary>
        /// True while the connected RTU sleeps
        /// </summary>
        public bool RtuAsleep { get; set; }

        /// <summary>
        /// True while the serial port to the RTU is open
        /// </summary>
        public bool TalnoVelConnected
        {
            get { return rtuSerialPortIsOpen; }
        }

        /// <summary>
        /// True while the port is open and the session knows the connected TalnoVel RTU
        /// </summary>
        public bool TalnoVelConnectedAndReady
        {
            get { return TalnoVelConnected && Session != null && Session.IsConnected && Session.ConnectedRtu is TalnoVelRtu; }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Null while nothing is subscribed, so raise it through a null check or ?.Invoke to avoid
        /// a NullReferenceException.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events
    }
}
