/*
 * Holds the settings of one data point and reports each change through PropertyChanged. It covers
 * numbering, descriptions, default variations and event class, event mode, units, WITS flag
 * actions, scan state and a trend. Every setter except EventMode's stores its value and notifies
 * only when the value differs, so a repeated assignment is silent. The point subscribes to its
 * Trend and re-raises each trend change under a compound name made of the CurrentTrend name, a
 * delimiter and the inner property name. Checking an event mode is left to subclasses through
 * SetEventMode, which StringPoint uses to allow only NoFilter.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml;
using Medina;
using log4net;
using System.Reflection;

namespace PointCommon
{
    /// <summary>
    /// Abstract because writes to EventMode go through SetEventMode, which each subclass must
    /// supply; the rest of the state and its change notification live here. The XmlAttribute and
    /// XmlElement marks decide how properties appear when a point is written as XML, and XmlIgnore
    /// keeps the computed ones out.
    /// </summary>
    public abstract class Point : INotifyPropertyChanged
    {
        //Log object
        private static readonly ILog mLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //Protected member variables
        protected bool _isConfigured = false;
        /// <summary>
        /// Protected fields let subclasses read and write state directly. A direct write skips
        /// NotifyPropertyChanged, so listeners only hear of it if the subclass raises the event
        /// itself, as StringPoint does in SetEventMode.
        /// </summary>
        protected bool _isSelectedForUse = false;
        protected string _name;
        protected string _descriptionShort;
        protected string _descriptionLong;
        protected bool _showDescriptionLong;
        protected int _number;
        protected int _groupNumber;
        protected int _defaultVariation;
        protected int _defaultEventVariation;
        protected EventClassType _defaultEventClass;
        protected PointEventModeType _eventMode;
        protected Trend _currentTrend;
        protected PointNature _nature;
        protected string _unscaledUnits;
        /// <summary>
        /// Unlike the fields above, these four are private, so subclasses reach them only through
        /// the properties, which notify on change.
        /// </summary>
        private WitsActionType mWitsActionOnOnlineFlag;
        private WitsActionType mWitsActionOnOverrangeFlag;
        private WitsActionType mWitsActionOnCommLostFlag;
        private bool mOnScan;

        //Protected member methods
        protected abstract void SetEventMode(PointEventModeType value);

        //Constructor
        public Point(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation, EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong, PointNature nature)
        {
            // Only the values passed in are stored. IsConfigured and IsSelectedForUse keep their
            // false initialisers, and the long description starts hidden.
            _number = pointNumber;
            _name = name;
            _descriptionShort = descriptionShort;
            _descriptionLong = descriptionLong;
            _showDescriptionLong = false;
            _nature = nature;
            _groupNumber = groupNumber;
            _defaultVariation = defaultVariation;
            _defaultEventVariation = defaultEventVariation;
            _defaultEventClass = defaultEventClass;
            // Every new point starts in NoFilter, which is also the only mode StringPoint's
            // SetEventMode accepts, so a new StringPoint is valid without further setup.
            _eventMode = PointEventModeType.NoFilter;

            // Each point gets its own Trend. Its DefaultTrendVariation is then overwritten with
            // the point's default event variation, replacing the 2 set by the Trend constructor; a
            // point built with defaultEventVariation 3 has a trend variation of 3.
            _currentTrend = new Trend();
            _currentTrend.DefaultTrendVariation = _defaultEventVariation;
            // The subscription forwards every trend change to this point's listeners. It is made
            // on the field directly, so it must be redone, as the CurrentTrend setter does,
            // whenever the trend is swapped.
            _currentTrend.PropertyChanged += new PropertyChangedEventHandler(TrendInnerPropertyChanged);

            // Units start from a resource string and stay there until UnscaledUnits is set.
            _unscaledUnits = Strings.PointClass_DefaultUnits;

            // By default the WITS action is Value on the online flag and Null on the overrange and
            // lost-communication flags, and the point starts off scan.
            mWitsActionOnOnlineFlag = WitsActionType.Value;
            mWitsActionOnOverrangeFlag = WitsActionType.Null;
            mWitsActionOnCommLostFlag = WitsActionType.Null;
            mOnScan = false;
        }

        /// <summary>
        /// Construct a point that is a copy of the passed in point
        /// </summary>
        /// <param name="_existing"></param>
        public Point(Point _existing)
        {
            // Copies every field of the source, including the configured and selected flags that
            // the other constructor leaves at false.
            _isConfigured = _existing._isConfigured;
            _isSelectedForUse = _existing._isSelectedForUse;
            _number = _existing._number;
            _name = _existing._name;
            _descriptionShort = _existing._descriptionShort;
            _descriptionLong = _existing._descriptionLong;
            _nature = _existing._nature;
            _showDescriptionLong = _existing._showDescriptionLong;
            _groupNumber = _existing._groupNumber;
            _defaultVariation = _existing._defaultVariation;
            _defaultEventVariation = _existing._defaultEventVariation;
            _defaultEventClass = _existing._defaultEventClass;
            _eventMode = _existing._eventMode;

            // The trend is not cloned. Both points hold the same Trend instance and each
            // subscribes to it, so one change to that trend raises PropertyChanged on the source
            // point and on this copy.
            _currentTrend = _existing._currentTrend;
            _currentTrend.DefaultTrendVariation = _existing._currentTrend.DefaultTrendVariation;
            _currentTrend.PropertyChanged += new PropertyChangedEventHandler(TrendInnerPropertyChanged);

            _unscaledUnits = _existing._unscaledUnits;

            mWitsActionOnOnlineFlag = _existing.mWitsActionOnOnlineFlag;
            mWitsActionOnOverrangeFlag = _existing.mWitsActionOnOverrangeFlag;
            mWitsActionOnCommLostFlag = _existing.mWitsActionOnCommLostFlag;
            mOnScan = _existing.mOnScan;
        }

        #region "Implement INotifyPropertyChanged"

        /// <summary>
        /// Raised by NotifyPropertyChanged for the point's own properties. It is also raised,
        /// through TrendInnerPropertyChanged, for trend properties under a compound name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        
        #region "Properties"
        
        [XmlAttribute]
        public bool IsConfigured
        {
            get
            {
                return _isConfigured;
            }
            set
            {
                // As in every setter below except EventMode's, the event is raised only when the
                // value actually changes, so assigning the current value again notifies nobody.
                if (value != _isConfigured)
                {
                    _isConfigured = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyIsConfigured);
                }
            }
        }
        
        [XmlAttribute]
        public bool IsSelectedForUse
        {
            get
            {
                return _isSelectedForUse;
            }
            set
            {
                if (value != _isSelectedForUse)
                {
                    _isSelectedForUse = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyIsSelectedForUse);
                }
            }
        }

        [XmlAttribute]
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                if (value != _number)
                {
                    _number = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyNumber);
                }
            }
        }
        
        [XmlAttribute]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // String != compares contents, so assigning an equal string that comes from
                // somewhere else raises no notification.
                if (value != _name)
                {
                    _name = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyName);
                }
            }
        }
        
        [XmlAttribute]
        public string DescriptionShort
        {
            get
            {
                return _descriptionShort;
            }
            set
            {
                if (value != _descriptionShort)
                {
                    _descriptionShort = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyShortDescription);
                }
            }
        }
        
        [XmlAttribute]
        public string DescriptionLong
        {
            get
            {
                return _descriptionLong;
            }
            set
            {
                if (value != _descriptionLong)
                {
                    _descriptionLong = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyLongDescription);
                }
            }
        }

        /// <summary>
        /// Returns true if the long description differs from the short one.
        /// </summary>
        [XmlIgnore]
        public bool HasLongDescription
        {
            get
            {
                // True when the two descriptions differ by ordinal content. A short "Pump" and a
                // long "Pump" give false, two nulls give false, and null against any string gives
                // true. Because it is computed, it raises no notification of its own; listeners
                // hear only the DescriptionShort or DescriptionLong change.
                return _descriptionLong != _descriptionShort;
            }
        }

        /// <summary>
        /// Inverse of the HasLongDescription property.
        /// </summary>
        [XmlIgnore]
        public bool DoesNotHaveLongDescription
        {
            get
            {
                return HasLongDescription == false;
            }
        }

        [XmlAttribute]
        public bool ShowDescriptionLong
        {
            get
            {
                return _showDescriptionLong;
            }
            set
            {
                if (value != _showDescriptionLong)
                {
                    _showDescriptionLong = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyShowDescriptionLong);
                }
            }
        }
        
        /// <summary>
        /// Has no setter. In the shown code only the constructors assign the group number, and it
        /// is the value StringPoint passes to GroupAndVariation to list matching combinations.
        /// </summary>
        [XmlAttribute]
        public int GroupNumber
        {
            get
            {
                return _groupNumber;
            }
        }
        
        [XmlAttribute]
        public int DefaultVariation
        {
            get
            {
                return _defaultVariation;
            }
            set
            {
                if (value != _defaultVariation)
                {
                    _defaultVariation = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyDefaultVariation);
                }
            }
        }
        
        [XmlAttribute]
        public int DefaultEventVariation
        {
            get
            {
                return _defaultEventVariation;
            }
            set
            {
                if (value != _defaultEventVariation)
                {
                    _defaultEventVariation = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyDefaultEventVariation);
                }
            }
        }
        
        [XmlAttribute]
        public EventClassType DefaultEventClass
        {
            get
            {
                return _defaultEventClass;
            }
            set
            {
                if (value != _defaultEventClass)
                {
                    _defaultEventClass = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyDefaultEventClass);
                }
            }
        }
        
        /// <summary>
        /// The setter does no equality check of its own; SetEventMode decides whether the value is
        /// accepted, stored and announced. In StringPoint any mode but NoFilter throws
        /// ArgumentException, and repeating the current mode does nothing.
        /// </summary>
        [XmlAttribute]
        public PointEventModeType EventMode
        {
            get
            {
                return _eventMode;
            }
            set
            {
                SetEventMode(value);
            }
        }

        /// <summary>
        /// Indicates if this point can produce an event.
        /// </summary>
        [XmlIgnore]
        public virtual bool CanProduceEvent
        {
            get
            {
                // Any mode other than None counts as able to produce an event, NoFilter included.
                // Subclasses may override this.
                return (_eventMode != PointEventModeType.None);
            }
        }
        
        [XmlElement]
        public Trend CurrentTrend
        {
            get
            {
                return _currentTrend;
            }
            set
            {
                // Trend does not overload !=, so this compares references. Assigning a different
                // Trend with identical settings still swaps the subscriptions and notifies.
                if (value != _currentTrend)
                {
                    // Unsubscribing the old trend first stops it from raising events on this point
                    // after it is replaced. Both null checks let the trend be cleared, or set when
                    // it was null.
                    if (_currentTrend != null)
                        _currentTrend.PropertyChanged -= TrendInnerPropertyChanged;
                    _currentTrend = value;
                    if (_currentTrend != null)
                        _currentTrend.PropertyChanged += TrendInnerPropertyChanged;
                    NotifyPropertyChanged(Strings.PointClass_PropertyCurrentTrend);
                }
            }
        }
        
        [XmlAttribute]
        public PointNature Nature
        {
            get
            {
                return _nature;
            }
            set
            {
                if (value != _nature)
                {
                    _nature = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyNature);
                }
            }
        }
        
        [XmlAttribute]
        public string UnscaledUnits
        {
            get
            {
                return _unscaledUnits;
            }
            set
            {
                if (value != _unscaledUnits)
                {
                    _unscaledUnits = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyUnscaledUnits);
                }
            }
        }
        
        [XmlAttribute]
        public WitsActionType WitsActionOnOnlineFlag
        {
            get
            {
                return mWitsActionOnOnlineFlag;
            }
            set
            {
                if (value != mWitsActionOnOnlineFlag)
                {
                    mWitsActionOnOnlineFlag = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyWitsActionOnOnlineFlag);
                }
            }
        }

        [XmlAttribute]
        public WitsActionType WitsActionOnOverrangeFlag
        {
            get
            {
                return mWitsActionOnOverrangeFlag;
            }
            set
            {
                if (value != mWitsActionOnOverrangeFlag)
                {
                    mWitsActionOnOverrangeFlag = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyWitsActionOnOverrangeFlag);
                }
            }
        }

        [XmlAttribute]
        public WitsActionType WitsActionOnCommLostFlag
        {
            get
            {
                return mWitsActionOnCommLostFlag;
            }
            set
            {
                if (value != mWitsActionOnCommLostFlag)
                {
                    mWitsActionOnCommLostFlag = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyWitsActionOnCommLostFlag);
                }
            }
        }

        [XmlAttribute]
        public bool OnScan
        {
            get
            {
                return mOnScan;
            }
            set
            {
                if (value != mOnScan)
                {
                    mOnScan = value;
                    // This setter announces the change with the PointViewModel OnScan name rather
                    // than a PointClass one, so listeners must match that resource.
                    NotifyPropertyChanged(Strings.PointViewModel_PropertyOnScan);
                }
            }
        }

        #endregion

        #region "Properties used by DnpMapper and ScreenBuilder program"

        /// <summary>
        /// Enumeration to keep track of all the different types of points we can
        /// support.
        /// </summary>
        public enum PointNature
        {
            /// <summary>
            /// The first eight members take the implicit values 0 (Internal) through 7
            /// (SDI12Multidrop).
            /// </summary>
            Internal,
            External,
            Modbus,
            SDI12,
            DorsaNix,
            PeldevexCT,
            Mainstream,
            SDI12Multidrop,

            // Other names the callers use for the members above.
            DorsaNixInput = DorsaNix,
            /// <summary>
            /// Each alias shares its target's value, so ModbusAnalogueInput == Modbus is true.
            /// ToString or XML output for a shared value may give any of the names that carry it.
            /// </summary>
            PeldeVexInput = PeldevexCT,
            Multidrop_SDI12 = SDI12Multidrop,
            SDI12MultidropInput = SDI12Multidrop,
            ModbusInput = Modbus,
            ModbusBinaryInput = Modbus,
            ModbusAnalogueInput = Modbus,
            ModbusInputAnalogue = Modbus,
            ModbusInputBinary = Modbus,
            ModbusInputCounter = Modbus,
            ModbusInputString = Modbus,

            // Members the callers name that have no counterpart above.
            Default = 8,
            /// <summary>
            /// Default is fixed at 8, one past SDI12Multidrop, so Configurable is 9 and each later
            /// member is one more. This keeps them clear of the values 0 to 7 that the aliases
            /// share.
            /// </summary>
            Configurable,
            Multidrop_SDI12_port,
            InternalUnsigned,
            Setting,
            Count,
            DI,
            DO,
            AI,
            AO,
            CI,
            MSG,
            Binary,
            Analogue,
            Counter,
            String,
            AnalogueInput,
            ActiveVoltage,
            MicroReplayState,
            MicroReplayFlag,
            Analogue_Input,
            Analogue_Input_Totalised,
            Environmental_Analogue,
            Watl,
            AtmPressureMBar,
            AtmPressureInHg,
            InFusion,
            Calculation,
            SensorInput,
            NoneDigital,
            Digital,
            CommsStatus,
            PowerOutage,
            BatteryTestStatus,
            SecurityTripStatus,
            CounterTimer,
            RollOverCounter,
            TimerMinutes,
            TimerHours,
            TimerDays,
            DateDDMM,
            DateMMDD,
            Time12,
            Time24,
            Timer,
            DigitalAccumulator
        }
        #endregion

        #region "Event handlers"

        /// <summary>
        /// Handled the event where the current trend properties have changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrendInnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Notification that point has changed.
            NotifyPropertyChanged(Strings.PointClass_PropertyCurrentTrend + Strings.Compound_Delimiter + e.PropertyName);
        }
        #endregion

        #region "Overridden methods"

        /// <summary>
        /// Return a string representing the object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Appends name, delimiter and value pairs back to back, with resource strings for the
            // property names. The pairs cover number, group, name, configured flag, nature, event
            // mode, trend and short description.
            StringBuilder sb = new StringBuilder();

            sb.Append(Strings.PointClass_PropertyNumber + Strings.Subvalue_Delimiter + _number);
            sb.Append(Strings.PointClass_PropertyGroupNumber + Strings.Subvalue_Delimiter + _groupNumber);
            sb.Append(Strings.PointClass_PropertyName + Strings.Subvalue_Delimiter + _name);
            // The flag is written with the True and False resource strings rather than
            // bool.ToString.
            sb.Append(Strings.PointClass_PropertyIsConfigured + Strings.Subvalue_Delimiter + (_isConfigured ? Strings.True : Strings.False));
            sb.Append(Strings.PointClass_PropertyNature + Strings.Subvalue_Delimiter + _nature.ToString());
            sb.Append(Strings.PointClass_PropertyEventMode + Strings.Subvalue_Delimiter + _eventMode.ToString());

            // An enabled trend is shown as its period, formatted with CDefaultTimespanFormat,
            // followed by its alignment. A disabled trend is shown only as the False string.
            if (_currentTrend.Enabled)
            {
                sb.Append(Strings.PointClass_PropertyCurrentTrend + Strings.Subvalue_Delimiter + Strings.PointClass_PropertyCurrentTrend_Period + _currentTrend.Period.ToString(Strings.CDefaultTimespanFormat)
                    + Strings.PointClass_PropertyCurrentTrend_Alignment + _currentTrend.Alignment.ToString());
            }
            else
            {
                sb.Append(Strings.PointClass_PropertyCurrentTrend + Strings.Subvalue_Delimiter + Strings.False);
            }

            // Only this last pair ends with NewLine, so points printed one after another give one
            // line each.
            sb.Append(Strings.PointClass_PropertyShortDescription + Strings.Subvalue_Delimiter + _descriptionShort + Strings.NewLine);

            return sb.ToString();
        }

        #endregion

        #region "Protected member methods"

        /// <summary>
        /// Called to notify all the subscribers that the property has been changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged(String propertyName = "")
        {
            // The null check covers a point with no subscribers. By the INotifyPropertyChanged
            // convention, the default empty propertyName tells listeners that all properties may
            // have changed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
