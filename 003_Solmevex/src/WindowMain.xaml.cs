using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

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
        bool _SerialPortIsOpen = false;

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
        private PointCommon.PointConfiguration _Configuration;

        private SerialConnection _SerialPort;

        private USBClassLibrary.USBClass _UsbCtlr;

        private Medina.MedinaSession _ExecSession;

        /// <summary>
        /// The calculator and list windows start null. A WPF window cannot be shown again once
        /// closed, because Show throws InvalidOperationException, so a closed one has to be
        /// replaced with a new instance.
        /// </summary>
        private WindowBatteryLifeCalculator _BatteryLifeCalculator;

        private WindowUploadTrends _UploadTrendsCalculator;

        private WindowPointsListSummary _PointListWindow;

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
        /// Null until a license object is assigned. The CryptoLicensing members can only be used
        /// after that.
        /// </summary>
        private LogicNP.CryptoLicensing.CryptoLicense _CryptoLicense;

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
        #endregion Fields

        #region Events
        /// <summary>
        /// Null while nothing is subscribed, so raise it through a null check or ?.Invoke to avoid
        /// a NullReferenceException.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events
    }
}
