using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace Medina
{
    /// <summary>
    /// Base class for RTUs point
    /// </summary>
    public abstract class Rtu
    {
        //The things that any RTU must have
        /// <summary>
        /// Default constructor
        /// </summary>
        public Rtu()
        {
            _groupAddress = 0;
            _outstationNumber = 0;
            _hasErrors = false;
            _internalFaults = null;
            _lastKnownTime = new Time(Time.MedinaBase);
            _configInfo = null;
            _shoppingListIndex = 0;
            _inFileRead = false;
            _inFileWrite = false;
            _inFileDelete = false;
            _dialOutIpEndPoints = new List<IPEndPoint>();
            _trendLists = new TrendLists();
            _alertList = new List<Alert>();
            _alertListBig = new List<AlertBig>();
            // Starts at the minimum date so the first big alert always sets the latest day instead
            // of being moved onto it.
            _alertBigLatestDay = new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            _analogueLimitList = new List<LimitDefinition>();
            _hwType = HardwareType.None;
            _swType = SoftwareType.None;
            _filesystems = new List<string>();
        }

        /// <summary>
        /// RTUs will probably differ on this...
        /// </summary>

        protected int NumberOfDigitals = 512;
        protected int NumberOfPulseCounters = 512;
        protected int NumberOfAnalogues = 512;
        protected int NumberOfStrings = 512;
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="existing">an RTU to copy</param>
        public Rtu(Rtu existing)
        {
            _groupAddress = existing._groupAddress;
            _outstationNumber = existing._outstationNumber;
            _hasErrors = existing.HasErrors;
            _internalFaults = existing._internalFaults;
            _lastKnownTime = existing._lastKnownTime;
            _configInfo = existing._configInfo;
            _shoppingListIndex = existing._shoppingListIndex;
            _inFileRead = existing._inFileRead;
            _inFileWrite = existing._inFileWrite;
            _inFileDelete = existing.InFileDelete;
            _dialOutIpEndPoints = existing._dialOutIpEndPoints;
            _trendLists = existing._trendLists;
            _alertList = existing._alertList;
            _alertListBig = existing._alertListBig;
            _alertBigLatestDay = existing._alertBigLatestDay;
            _analogueLimitList = existing._analogueLimitList;
            _filesystems = existing._filesystems;
            // Keeps the subscribers of the points-changed event on the new object.
            PointsChangedEventHandler = existing.PointsChangedEventHandler;
        }

        /// <summary>
        /// To be called after the MedMesCongigResp is processed.
        /// </summary>
        /// <param name="configInfo"></param>
        internal abstract void ApplyConfiguration(MedMesConfigurationResponse configInfo);

        public abstract void ProcessPoints();

        public byte[] requestedPoints;

        /// <summary>
        /// This is to be called after the poll response comes in to determine what type we have
        /// </summary>
        /// <param name="configInfo"></param>
        internal Rtu ResolveHardwareVariant(MedMesConfigurationResponse configInfo)
        {
            // Only an RTU whose hardware type is still None gets resolved; once a variant has been
            // chosen, later configuration responses leave this instance as it is.
            if (hwType == HardwareType.None)
            {
                _configInfo = new RtuConfigInfo(configInfo.ConfigInfo);
                switch (_configInfo.HardwareTypeAsEnum)
                {
                    case HardwareType.mmim:
                        // Each variant is built from this instance, so the state copied by the
                        // copy constructor carries over to the new object.
                        return new MmimRtu(this);

                    case HardwareType.Orange3g:
                        //check for MIM vs Solarbee
                        //HW Config Number
                        //11210 - solarbee iot
                        //11310 - Squirt3g IoT
                        if ((_configInfo.ConfigNumberAsString.Substring(0, 4) == "1121")
                            || (_configInfo.ConfigNumberAsString.Substring(0, 4) == "1131"))
                        {
                            return new PointOrangeIoTRtu(this);
                        }
                        else
                        {
                            return new PointOrange3gRtu(this);
                        }
                    case HardwareType.Blue3g:
                        return new PointBlue3gRtu(this);

                    case HardwareType.Green3g:
                        return new PointGreen3gRtu(this);

                    case HardwareType.Yellow:
                        return new PointYellowRtu(this);
                }
            }
            // Unrecognised hardware types, and an RTU already resolved, return this same instance.
            return this;
        }
        /// <summary>
        /// Use this factory at the start up to work out what type RTU to create as a starting point.
        /// Only in MedinaApp2.cs
        /// </summary>
        /// <param name="hwType"></param>
        /// <param name="configNumber"></param>
        /// <returns></returns>
        public static Rtu Factory(HardwareType hwType, int configNumber)
        {
            switch (hwType)
            {
                case HardwareType.mmim:
                    return new MmimRtu();

                case HardwareType.Orange3g:
                    //11210 - solarbee iot
                    //11310 - Squirt3g IoT
                    if (configNumber == 11210 || configNumber == 11310)
                    {
                        return new PointOrangeIoTRtu();
                    }
                    else
                    {
                        return new PointOrange3gRtu();
                    }

                case HardwareType.Blue3g:
                    return new PointBlue3gRtu();

                case HardwareType.Green3g:
                    return new PointGreen3gRtu();

                case HardwareType.Yellow:
                    return new PointYellowRtu();
            }
            // Any hardware type not listed, including None, throws instead of returning a default.
            throw new System.Exception("Unknown RTU type");
        }

        //These are RTU-independent
        /// <summary>
        /// Analogue width
        /// </summary>
        protected AnaloguePointWidth _analogueWidth;
        public AnaloguePointWidth AnalogueWidth
        {
            get { return _analogueWidth; }
            set { _analogueWidth = value; }
        }

        /// <summary>
        /// counter format.
        /// </summary>
        protected CounterFormatType _counterFormat;
        public CounterFormatType CounterFormat
        {
            get { return _counterFormat; }
            set { _counterFormat = value; }
        }

        ///<summary>
        /// The RTU Group Address
        ///</summary>
        protected int _groupAddress;
        public int GroupAddress
        {
            get { return _groupAddress; }
            set { _groupAddress = value; }
        }

        /// <summary>
        /// The RTU outstation number
        /// </summary>
        protected int _outstationNumber;
        public int OutstationNumber
        {
            get { return _outstationNumber; }
            set { _outstationNumber = value; }
        }

        /// <summary>
        /// Has an error occured during comms?
        /// </summary>
        protected bool _hasErrors;
        public bool HasErrors { get { return _hasErrors; } set { _hasErrors = value; } }

        /// <summary>
        /// The bits that indicate that have been set as part of an internal fault.
        /// </summary>
        protected ErrorBits _internalFaults;
        public ErrorBits InternalFaults { get { return _internalFaults; } set { _internalFaults = value; } }

        /// <summary>
        /// The digital points
        /// </summary>
        protected PointArray<DigitalPoint> _digitalPoints;
        public PointArray<DigitalPoint> Digitals { get { return _digitalPoints; } }

        /// <summary>
        /// The analogue points
        /// </summary>
        protected PointArray<AnaloguePoint> _analoguePoints;
        public PointArray<AnaloguePoint> Analogues { get { return _analoguePoints; } }

        /// <summary>
        /// The pulse counter points
        /// </summary>
        protected PointArray<PulseCounterPoint> _pulseCounterPoints;
        public PointArray<PulseCounterPoint> PulseCounters { get { return _pulseCounterPoints; } }

        protected StringPoint[] _stringPoints;
        public StringPoint[] Strings { get { return _stringPoints; } }

        /// <summary>
        /// All points in one array
        /// </summary>
        protected Point[] _allPoints;
        public Point[] AllPoints { get { return _allPoints; } }

        /// <summary>
        /// The digital shopping list
        /// </summary>
        protected ShoppingList _digitalShoppingList;
        public ShoppingList DigitalShoppingList { get { return _digitalShoppingList; } }

        /// <summary>
        /// The analogue shopping list
        /// </summary>
        protected ShoppingList _analogueShoppingList;
        public ShoppingList AnalogueShoppingList { get { return _analogueShoppingList; } }

        /// <summary>
        /// The pulse counter shopping list
        /// </summary>
        protected ShoppingList _pulseCounterShoppingList;
        public ShoppingList PulseCounterShoppingList { get { return _pulseCounterShoppingList; } }

        /// <summary>
        /// An array of all shopping lists
        /// </summary>
        protected ShoppingList[] _shoppingLists;
        public ShoppingList[] ShoppingLists { get { return _shoppingLists; } }

        /// <summary>
        /// Shopping list cyckling
        /// </summary>
        protected int _shoppingListIndex;
        public int ShoppingListIndex
        {
            get { return _shoppingListIndex; }
            set { _shoppingListIndex = value; }
        }

        /// <summary>
        /// The last time the RTu was communicated with.
        /// </summary>
        protected Time _lastKnownTime;
        public Time LastKnownTime
        {
            get { return _lastKnownTime; }
            set { _lastKnownTime = value; }
        }


        /// <summary>
        /// RTU version
        /// </summary>
        protected RtuConfigInfo _configInfo;
        public RtuConfigInfo ConfigInfo { get { return _configInfo; } }

        /// <summary>
        /// Gives an empty string instead of throwing before configuration has arrived.
        /// </summary>
        public string ConfigInfoString { get { return _configInfo == null ? "" : _configInfo.ConfigString; } }

        /// <summary>
        /// Both firmware properties throw when no configuration has been received, since
        /// _configInfo is then null.
        /// </summary>
        public int FirmwareVersionFull { get { return Convert.ToInt16(_configInfo.VersionAndConfigString.Substring(0)); } }
        public int FirmwareVersionShort { get { return Convert.ToInt16(_configInfo.VersionAndConfigString.Substring(0, 3)); } }

        // Lowest FirmwareVersionShort of the features the program offers. No release numbers are
        // known here, so no firmware is refused.
        public const int MinimumGreen3gFirmware = 0;
        public const int MinimumOrange3gFirmware = 0;
        public const int MinimumThirtyTwoBitAIsFirmware = 0;
        public const int MinimumDynamicTrendingFirmware = 0;
        public const int MinimumGireadingsOrangeFirmware = 0;
        public const int MinimumGireadingOrangeFirmware = 0;

        /// <summary>
        /// Analogues every 3G unit reports at a fixed index (see SetAdditionalScaling).
        /// </summary>
        public enum SystemAnalogues
        {
            SignalQuality = 9,
        }
        public string FirmwareVersionString { get { return _configInfo.VersionAndConfigString; } }
        /// <summary>
        /// remote file read in progress
        /// </summary>
        protected bool _inFileRead;
        public bool InFileRead { get { return _inFileRead; } set { _inFileRead = value; } }

        /// <summary>
        /// remote file write in progress
        /// </summary>
        protected bool _inFileWrite;
        public bool InFileWrite { get { return _inFileWrite; } set { _inFileWrite = value; } }

        /// <summary>
        /// remote file delete in progress
        /// </summary>
        protected bool _inFileDelete;
        public bool InFileDelete { get { return _inFileDelete; } set { _inFileDelete = value; } }

        /// <summary>
        /// remote file exists OperationInProgess
        /// </summary>
        protected bool _inFileExists;
        public bool InFileExists { get { return _inFileExists; } set { _inFileExists = value; } }

        /// <summary>
        /// The filename that needs to be checked
        /// </summary>
        protected string _fileExsistsName;
        public string FileExsistsName
        {
            // Returns the stored name, including while an exists check is in progress.
            get { return _fileExsistsName; }
            set { _fileExsistsName = value; }
        }

        protected bool _fileExists;
        public bool FileExists
        {
            get { return _fileExists; }
            set { _fileExists = value; }
        }


        /// <summary>
        /// The list of IP endpoints for dial-out
        /// </summary>
        protected List<IPEndPoint> _dialOutIpEndPoints;
        public List<IPEndPoint> DialOutIpEndPoints { get { return _dialOutIpEndPoints; } }

        /// <summary>
        /// Hardware type
        /// </summary>
        protected HardwareType _hwType;
        public HardwareType hwType { get { return _hwType; } }
        protected SoftwareType _swType;
        public SoftwareType swType { get { return _swType; } }

        protected int _RadioRiseTimeTicks;
        public int RadioRiseTime { get { return _RadioRiseTimeTicks; } set { _RadioRiseTimeTicks = value; } }

        /// <summary>
        /// The points we've requested for trending, used to generate shopping lists
        /// </summary>
        protected Point[] _trendPoints;
        public Point[] TrendPoints { get { return _trendPoints; } }

        /// <summary>
        /// The things we are trending
        /// </summary>
        protected TrendLists _trendLists;
        public TrendLists TrendLists { get { return _trendLists; } }

        /// <summary>
        /// The statistics requested for trending
        /// </summary>
        protected TrendStatistic[] _trendStatTypes;
        public TrendStatistic[] TrendStatisticTypeArray { get { return _trendStatTypes; } }

        /// <summary>
        /// A list of the alerts in here
        /// </summary>
        protected List<Alert> _alertList;
        /// <summary>
        /// Returns a snapshot; adding to the returned array does not change the stored list.
        /// </summary>
        public Alert[] AlertArray { get { return _alertList != null ? (_alertList.ToArray()) : null; } }
        /// <summary>
        /// A list of the alerts in here with BigMed support
        /// </summary>
        protected List<AlertBig> _alertListBig;
        public AlertBig[] AlertArrayBig { get { return _alertListBig != null ? (_alertListBig.ToArray()) : null; } }
        protected DateTime _alertBigLatestDay;

        protected int _eventSeries;
        protected int _alarmSeries;

        /// <summary>
        /// A list of upper & lower limits
        /// </summary>
        protected List<LimitDefinition> _analogueLimitList;
        public List<LimitDefinition> AnalogueLimits { get { return _analogueLimitList; } set { _analogueLimitList = value; } }
        public bool AnalogueLimitsBeingSent
        {
            get
            {
                bool limits = false;
                // True while at least one limit has not reached the Done state; an empty list
                // gives false. Throws if AnalogueLimits was set to null.
                foreach (LimitDefinition ld in _analogueLimitList)
                {
                    if (ld.Sent != SendState.sent) limits = true;
                }
                return limits;
            }
        }

        public int EventSeries { get { return _eventSeries; } }
        public int AlertSeries { get { return _alarmSeries; } }

        protected bool _supportsPollba, _supportsPollYB, _supportsPollIB;
        protected List<string> _filesystems;
        public List<string> Filesystems { get { return _filesystems; } }

        /// <summary>
        /// Appends every alert and raises the alarm series or the event series to the highest
        /// series number seen for that kind; series numbers never go down here, only ClearAlerts
        /// resets them.
        /// </summary>
        public void AddAlerts(Alert[] alertArray)
        {
            // The list can be null after AnalogueLimits-style replacement is not possible here,
            // but the field may be unset in a derived class, so it is created on demand.
            if (_alertList == null) _alertList = new List<Alert>();
            foreach (Alert alert in alertArray)
            {
                _alertList.Add(alert);
                if (alert.Alarm)
                {
                    if (alert.Series > _alarmSeries)
                    {
                        _alarmSeries = alert.Series;
                    }
                }
                else if (alert.Series > _eventSeries)
                {
                    _eventSeries = alert.Series;
                }
            }
        }

        /// <summary>
        /// Big alerts share the same alarm and event series counters as ordinary alerts.
        /// </summary>
        public void AddAlerts(AlertBig[] alertArray)
        {
            if (_alertListBig == null) _alertListBig = new List<AlertBig>();
            for (int x = 0; x < alertArray.Count(); x++)
            {
                // An alert dated on an earlier calendar day than the latest day seen keeps its
                // time of day but is moved onto that latest day; e.g. latest day 2 Mar and an
                // alert stamped 1 Mar 23:59:10 becomes 2 Mar 23:59:10. Alerts therefore never go
                // back to an earlier day within this list.
                if (alertArray[x].alertTime.Year < _alertBigLatestDay.Year
                    || (alertArray[x].alertTime.Year == _alertBigLatestDay.Year && alertArray[x].alertTime.DayOfYear < _alertBigLatestDay.DayOfYear))
                {
                    TimeSpan day = new TimeSpan(0, alertArray[x].alertTime.Hour, alertArray[x].alertTime.Minute, alertArray[x].alertTime.Second, alertArray[x].alertTime.Millisecond);
                    alertArray[x].alertTime = _alertBigLatestDay.Add(day);
                }
                else
                {
                    // An alert on the same or a later day moves the latest day forward to that
                    // alert's date, with the time of day dropped.
                    _alertBigLatestDay = new DateTime(alertArray[x].alertTime.Year, alertArray[x].alertTime.Month, alertArray[x].alertTime.Day);
                }
                _alertListBig.Add(alertArray[x]);
                if (alertArray[x].Alarm)
                {
                    if (alertArray[x].Series > _alarmSeries)
                    {
                        _alarmSeries = alertArray[x].Series;
                    }
                }
                else if (alertArray[x].Series > _eventSeries)
                {
                    _eventSeries = alertArray[x].Series;
                }
            }
        }

        /// <summary>
        /// Each series counter is reset only when at least one of the alert lists exists. The
        /// latest day for big alerts is kept, so later alerts are still moved forward onto it.
        /// </summary>
        public void ClearAlerts()
        {
            if (_alertList != null)
            {
                _alertList.Clear();
                _eventSeries = 0;
                _alarmSeries = 0;
            }
            if (_alertListBig != null)
            {
                _alertListBig.Clear();
                _eventSeries = 0;
                _alarmSeries = 0;
            }
        }

        /// <summary>
        /// OBSOLETE. DO NOT USE.
        /// </summary>
        /// <param name="newSl">Use Shoppinglist functios.</param>
        /// <returns></returns>
        public ShoppingList SwapAnalogueShoppingList(ShoppingList newSl)
        {
            ShoppingList temp = _analogueShoppingList;
            _analogueShoppingList = newSl;
            return (temp);
        }

        /// <summary>
        /// All points can define a handle to call when their data gets updated.
        /// </summary>
        /// <remarks>
        /// This handler is passed to the Point contructor.
        /// </remarks>
        public event EventHandler PointsChangedEventHandler;
    }

    public class ShoppingList
    {
        private DoubleLinkedListArray<PointRange> _pointRanges;
        public DoubleLinkedListArray<PointRange> PointRanges { get { return _pointRanges; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShoppingList()
        {
            _pointRanges = new DoubleLinkedListArray<PointRange>();
        }

        /// <summary>
        /// False both for a null range list and for an empty one.
        /// </summary>
        public bool ContainsPoints
        {
            get
            {
                return ((_pointRanges != null && (_pointRanges.Count > 0)) ? true : false);
            }
        }
        /// <summary>
        /// Multi-line version with all the information in
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The count is labelled as pages; each range is appended with its index and without
            // separators between entries.
            sb.AppendFormat("{0} pages: ", _pointRanges.Count);

            for (int x = 0; x < _pointRanges.Count; x++)
            {
                sb.AppendFormat("{0}: {1}", x, _pointRanges[x].ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// NumDerived plus NumReal always equals the number of ranges.
        /// </summary>
        public int NumDerived
        {
            get
            {
                int numDerived = 0;
                foreach (PointRange pr in _pointRanges)
                {
                    if (pr.Derived)
                    {
                        numDerived++;
                    }
                }
                return (numDerived);
            }
        }
        public int NumReal
        {
            get
            {
                int numReal = 0;
                foreach (PointRange pr in _pointRanges)
                {
                    if (!pr.Derived)
                    {
                        numReal++;
                    }
                }
                return (numReal);
            }
        }
    }
}
