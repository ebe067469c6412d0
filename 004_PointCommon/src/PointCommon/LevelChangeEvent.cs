/*
 * Keeps a bindable set of level-change settings for one point: a deadband plus six thresholds
 * (LoLo, Lo, Hi, HiHi, under-range, over-range), each stored in its own AnalogueScaling object.
 * Each threshold also has flags for enabling, dynamic trending, contact and dynamic dial-in, plus
 * a WitsActionType. Threshold values are exposed as strings that each scaling object renders and
 * accepts according to two shared mode flags, isScaled and isForceFloat. SetScaled and
 * SetForceFloat change those modes and announce every level property so listeners read them again.
 * Every property setter raises PropertyChanged only when the stored value actually changes. The
 * bulk methods push multiplier, offset, units or a new IPointScaling into all seven scaling
 * objects at once without raising any notice.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using Medina;

namespace PointCommon
{
    public partial class LevelChangeEvent : INotifyPropertyChanged
    {
        /// <summary>
        /// Per-class log4net logger. GetCurrentMethod inside a static field initializer yields this
        /// class as the declaring type, so log entries are named after LevelChangeEvent.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Raised by NotifyPropertyChanged with the public property's name passed as a string, so
        /// those strings must match the property names exactly for listeners that filter by name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private MedinaRegularTrendingFrequencyType _RegularTrendingFrequencyMedina = MedinaRegularTrendingFrequencyType.eMedina;

        /// <summary>
        /// Dynamic trending interval; it stays zero until it is set through
        /// DynamicTrendingFrequency or copied from another instance.
        /// </summary>
        System.TimeSpan _TrendingFrequencyTimeSpan = new System.TimeSpan(0, 0, 0, 0);

        /// <summary>
        /// There is one scaling object for the deadband and one for each threshold. Each holds its
        /// own multiplier, offset and units, and it produces the string returned by the matching
        /// level property.
        /// </summary>
        AnalogueScaling levelDeadband;
        AnalogueScaling loLo;
        AnalogueScaling loScaling;
        AnalogueScaling hiScaling;
        AnalogueScaling hiHi;
        AnalogueScaling underRange;
        AnalogueScaling overRange;

        /// <summary>
        /// Backing fields for RaiseTimeDeadband and ClearTimeDeadband; neither property applies a
        /// range check.
        /// </summary>
        int _TimeDeadbandRaiseSeconds;
        int _TimeDeadbandClearSeconds;

        /// <summary>
        /// Per-threshold flags in groups of six, one group per kind of action. Each group is read
        /// and written through its public properties, except the dial-in group, which the copy
        /// constructor writes directly.
        /// </summary>
        bool _LoLoEnabled;
        bool _LoEnabled;
        bool _HiEnabled;
        bool _HiHiEnabled;
        bool _UnderRangeEnabled;
        bool _OverRangeEnabled;

        bool _LoLoCausesDynamicTrending;
        bool _LoCausesDynamicTrending;
        bool _HiCausesDynamicTrending;
        bool _HiHiCausesDynamicTrending;
        bool _UnderRangeCausesDynamicTrending;
        bool _OverRangeCausesDynamicTrending;

        /// <summary>
        /// Paired by threshold with the dial-in field of the same name below; the setters of each
        /// pair turn the other flag off when one is turned on.
        /// </summary>
        bool _LoLoCausesContact;
        bool _LoCausesContact;
        bool _HiCausesContact;
        bool _HiHiCausesContact;
        bool _UnderRangeCausesContact;
        bool _OverRangeCausesContact;

        bool _LoLoCausesDynamicDialin;
        bool _LoCausesDynamicDialin;
        bool _HiCausesDynamicDialin;
        bool _HiHiCausesDynamicDialin;
        bool _UnderRangeCausesDynamicDialin;
        bool _OverRangeCausesDynamicDialin;

        /// <summary>
        /// Each threshold's WITS action; the first constructor sets all six to WitsActionType.None.
        /// </summary>
        WitsActionType _LoLoWitsAction;
        WitsActionType _LoWitsAction;
        WitsActionType _HiWitsAction;
        WitsActionType _HiHiWitsAction;
        WitsActionType _UnderrangeWitsAction;
        WitsActionType _OverrangeWitsAction;

        /// <summary>
        /// Builds a settings set with every flag off, both time deadbands at zero and every WITS
        /// action set to None. None of these assignments raises a notice: every value equals the
        /// field's default, so each setter's change check skips it, and no handler can be attached
        /// yet. Each of the seven scaling fields gets a separate AnalogueScaling object built from
        /// scale.
        /// </summary>
        public LevelChangeEvent(AnalogueScaling scale, bool scaled)
        {

            RaiseTimeDeadband = ClearTimeDeadband = 0;

            LoLoEnabled = LoEnabled = HiEnabled = HiHiEnabled = UnderrangeEnabled = OverrangeEnabled = false;

            LoLoCausesDynamicTrending = LoCausesDynamicTrending = HiCausesDynamicTrending = HiHiCausesDynamicTrending = UnderrangeCausesDynamicTrending = OverrangeCausesDynamicTrending = false;

            LoLoCausesContact = LoCausesContact = HiCausesContact = HiHiCausesContact = UnderrangeCausesContact = OverrangeCausesContact = false;

            LoLoCausesDynamicDialin = LoCausesDynamicDialin = HiCausesDynamicDialin = HiHiCausesDynamicDialin = UnderrangeCausesDynamicDialin = OverrangeCausesDynamicDialin = false;

            LoLoWitsAction = LoWitsAction = HiWitsAction = HiHiWitsAction = OverrangeWitsAction = UnderrangeWitsAction = WitsActionType.None;

            levelDeadband = new AnalogueScaling(scale);
            loLo = new AnalogueScaling(scale);
            loScaling = new AnalogueScaling(scale);
            hiScaling = new AnalogueScaling(scale);
            hiHi = new AnalogueScaling(scale);
            underRange = new AnalogueScaling(scale);
            overRange = new AnalogueScaling(scale);

            // This is written to the field, not through SetScaled, so no level notices are raised
            // during construction.
            isScaled = scaled;

        }

        /// <summary>
        /// Builds a copy of another instance. Flags go through the public setters, the seven
        /// scaling objects are rebuilt from the source's objects, and the trending fields and both
        /// mode flags are copied as plain fields. A null argument throws NullReferenceException on
        /// the first field read.
        /// </summary>
        public LevelChangeEvent(LevelChangeEvent levelChangeEvent)
        {
            _RegularTrendingFrequencyMedina = levelChangeEvent._RegularTrendingFrequencyMedina;
            _TrendingFrequencyTimeSpan = levelChangeEvent._TrendingFrequencyTimeSpan;
            RaiseTimeDeadband = levelChangeEvent.RaiseTimeDeadband;
            ClearTimeDeadband = levelChangeEvent.ClearTimeDeadband;
            isForceFloat = levelChangeEvent.isForceFloat;
            LoLoEnabled = levelChangeEvent.LoLoEnabled;
            LoEnabled = levelChangeEvent.LoEnabled;
            HiEnabled = levelChangeEvent.HiEnabled;
            HiHiEnabled = levelChangeEvent.HiHiEnabled;
            UnderrangeEnabled = levelChangeEvent.UnderrangeEnabled;
            OverrangeEnabled = levelChangeEvent.OverrangeEnabled;

            LoLoCausesDynamicTrending = levelChangeEvent.LoLoCausesDynamicTrending;
            LoCausesDynamicTrending = levelChangeEvent.LoCausesDynamicTrending;
            HiCausesDynamicTrending = levelChangeEvent.HiCausesDynamicTrending;
            HiHiCausesDynamicTrending = levelChangeEvent.HiHiCausesDynamicTrending;
            UnderrangeCausesDynamicTrending = levelChangeEvent.UnderrangeCausesDynamicTrending;
            OverrangeCausesDynamicTrending = levelChangeEvent.OverrangeCausesDynamicTrending;

            // Fresh scaling objects are built from the source's objects, so the copy and the
            // source never hold the same scaling instance.
            loLo = new AnalogueScaling(levelChangeEvent.loLo);
            loScaling = new AnalogueScaling(levelChangeEvent.loScaling);
            hiScaling = new AnalogueScaling(levelChangeEvent.hiScaling);
            hiHi = new AnalogueScaling(levelChangeEvent.hiHi);
            underRange = new AnalogueScaling(levelChangeEvent.underRange);
            overRange = new AnalogueScaling(levelChangeEvent.overRange);

            levelDeadband = new AnalogueScaling(levelChangeEvent.levelDeadband);

            // The contact flags are set first. A true contact clears its dial-in flag through the
            // setter, but the dial-in fields are copied straight after and overwrite that.
            LoLoCausesContact = levelChangeEvent.LoLoCausesContact;
            LoCausesContact = levelChangeEvent.LoCausesContact;
            HiCausesContact = levelChangeEvent.HiCausesContact;
            HiHiCausesContact = levelChangeEvent.HiHiCausesContact;
            UnderrangeCausesContact = levelChangeEvent.UnderrangeCausesContact;
            OverrangeCausesContact = levelChangeEvent.OverrangeCausesContact;

            // These fields are written directly because a dial-in setter receiving true would turn
            // the contact flag just copied back off. If the source had both flags on for a
            // threshold, both stay on in the copy.
            _LoLoCausesDynamicDialin = levelChangeEvent._LoLoCausesDynamicDialin;
            _LoCausesDynamicDialin = levelChangeEvent._LoCausesDynamicDialin;
            _HiCausesDynamicDialin = levelChangeEvent._HiCausesDynamicDialin;
            _HiHiCausesDynamicDialin = levelChangeEvent._HiHiCausesDynamicDialin;
            _UnderRangeCausesDynamicDialin = levelChangeEvent._UnderRangeCausesDynamicDialin;
            _OverRangeCausesDynamicDialin = levelChangeEvent._OverRangeCausesDynamicDialin;

            LoLoWitsAction = levelChangeEvent.LoLoWitsAction;
            LoWitsAction = levelChangeEvent.LoWitsAction;
            HiWitsAction = levelChangeEvent.HiWitsAction;
            HiHiWitsAction = levelChangeEvent.HiHiWitsAction;
            UnderrangeWitsAction = levelChangeEvent.UnderrangeWitsAction;
            OverrangeWitsAction = levelChangeEvent.OverrangeWitsAction;
            // Copied last and as a field, so SetScaled's seven notices are not raised.
            isScaled = levelChangeEvent.isScaled;
        }

        /// <summary>
        /// Sends the change notice to any attached handlers; with no handler attached, the call
        /// does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the same change check as the other properties, so assigning the current value
        /// raises no notice.
        /// </summary>
        public MedinaRegularTrendingFrequencyType RegularTrendingFrequencyMedina
        {
            get { return _RegularTrendingFrequencyMedina; }
            set
            {
                if (value != _RegularTrendingFrequencyMedina)
                {
                    _RegularTrendingFrequencyMedina = value;
                    this.NotifyPropertyChanged("RegularTrendingFrequencyMedina");
                }
                _RegularTrendingFrequencyMedina = value;
                
            }
        }

        /// <summary>
        /// Display mode shared by all seven level strings; it is passed to every GetValue and
        /// SetValue call and changes only through SetScaled or the constructors.
        /// </summary>
        bool isScaled = false;
        /// <summary>
        /// A mode change alters how every level string is rendered, so all seven level properties
        /// are announced even though no stored value moved. Passing the current mode does nothing.
        /// </summary>
        public void SetScaled(bool scaled)
        {
            if (scaled != isScaled)
            {
                isScaled = scaled;
                // These names must match the property names below exactly; a mismatch leaves
                // listeners showing strings rendered under the old mode.
                NotifyPropertyChanged("LevelDeadbandNoOffset"); 
                NotifyPropertyChanged("LoLoLevel"); 
                NotifyPropertyChanged("LoLevel"); 
                NotifyPropertyChanged("HiLevel"); 
                NotifyPropertyChanged("HiHiLevel");
                NotifyPropertyChanged("UnderrangeLevel"); 
                NotifyPropertyChanged("OverrangeLevel");
            }
        }

        /// <summary>
        /// Second mode flag, passed alongside isScaled to every scaling call; the first constructor
        /// leaves it false.
        /// </summary>
        bool isForceFloat = false;

        /// <summary>
        /// Follows the same pattern as SetScaled: a real change announces all seven level
        /// properties, and a repeated value does nothing.
        /// </summary>
        public void SetForceFloat(bool forcefloat)
        {
            if (forcefloat != isForceFloat)
            {
                isForceFloat = forcefloat;
                NotifyPropertyChanged("LevelDeadbandNoOffset");
                NotifyPropertyChanged("LoLoLevel");
                NotifyPropertyChanged("LoLevel");
                NotifyPropertyChanged("HiLevel");
                NotifyPropertyChanged("HiHiLevel");
                NotifyPropertyChanged("UnderrangeLevel");
                NotifyPropertyChanged("OverrangeLevel");
            }
        }
        
        /// <summary>
        /// Deadband string. Its getter renders it like the thresholds, but its setter goes through
        /// SetValueNoOffset rather than SetValue, and SetValuesFromRawScalingFactors keeps that
        /// same split.
        /// </summary>
        public string LevelDeadbandNoOffset
        {
            get
            {
                return levelDeadband.GetValue(isScaled, isForceFloat);
            }
            set
            {
                // The notice is raised only when the scaling object reports that its stored value
                // changed.
                if (levelDeadband.SetValueNoOffset(value, isScaled, isForceFloat))
                {
                    NotifyPropertyChanged("LevelDeadbandNoOffset");
                }
            }
        }

        /// <summary>
        /// Hands the same upper and lower factors and the same channel type to all seven scaling
        /// objects, keeping them in step. The method raises no change notices.
        /// </summary>
        public void SetMultiplierAndOffsetFromScalingFactors(float upperScalingFactor, float lowerScalingFactor, ChannelType channelType)
        {
            levelDeadband.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            loLo.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            loScaling.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            hiScaling.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            hiHi.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            underRange.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
            overRange.SetMultiplierAndOffset(upperScalingFactor, lowerScalingFactor, channelType);
        }

        /// <summary>
        /// Gives all seven scaling objects the same units text, which is what lets GetUnits read it
        /// from one of them.
        /// </summary>
        public void SetUnits( string units)
        {
            levelDeadband.SetUnits(units);
            loLo.SetUnits(units);
            loScaling.SetUnits(units);
            hiScaling.SetUnits(units);
            hiHi.SetUnits(units);
            underRange.SetUnits(units);
            overRange.SetUnits(units);
        }
        /// <summary>
        /// Reads the units from the deadband object alone, under the current isScaled mode. The
        /// value stands for every level because the first constructor and SetUnits give all seven
        /// objects the same source.
        /// </summary>
        public string GetUnits()
        {
            return levelDeadband.GetUnits(this.isScaled);
        }

        /// <summary>
        /// Writes the multiplier and offset directly into each of the seven scaling objects'
        /// properties, one pair at a time, with no notices.
        /// </summary>
        public void SetMultiplierAndOffset( float multipler, float offset)
        {
            levelDeadband.Multiplier = multipler;
            levelDeadband.Offset = offset;

            loLo.Multiplier = multipler;
            loLo.Offset = offset;
                        
            loScaling.Multiplier = multipler;
            loScaling.Offset = offset;

            hiScaling.Multiplier = multipler;
            hiScaling.Offset = offset;

            hiHi.Multiplier = multipler;
            hiHi.Offset = offset;

            underRange.Multiplier = multipler;
            underRange.Offset = offset;

            overRange.Multiplier = multipler;
            overRange.Offset = offset;
        }

        /// <summary>
        /// Round-trips every level. Each line reads the string its property shows under the current
        /// modes and feeds it back into the same scaling object with those modes; the deadband
        /// again goes through SetValueNoOffset. No change notices are raised.
        /// </summary>
        public void SetValuesFromRawScalingFactors()
        {
            bool bDirty1 = levelDeadband.SetValueNoOffset(LevelDeadbandNoOffset, isScaled, isForceFloat) ;
            bool bDirty2 = loLo.SetValue        (LoLoLevel, isScaled, isForceFloat) ;
            bool bDirty3 = loScaling.SetValue   (LoLevel, isScaled, isForceFloat) ;
            bool bDirty4 = hiScaling.SetValue   (HiLevel, isScaled, isForceFloat) ;
            bool bDirty5 = hiHi.SetValue        (HiHiLevel, isScaled, isForceFloat) ;
            bool bDirty6 = underRange.SetValue  (UnderrangeLevel, isScaled, isForceFloat) ;
            bool bDirty7 = overRange.SetValue   (OverrangeLevel, isScaled, isForceFloat) ;
        }
        

        /// <summary>
        /// Stores any int, including a negative one; the notice fires only when the value differs
        /// from the stored one.
        /// </summary>
        public int RaiseTimeDeadband
        {
            get
            {
                return _TimeDeadbandRaiseSeconds;
            }
            set
            {
                if ( value != _TimeDeadbandRaiseSeconds )
                    {
                    this._TimeDeadbandRaiseSeconds = value;
                    this.NotifyPropertyChanged("RaiseTimeDeadband");   
                }

            }

        }
        /// <summary>
        /// Follows the same change-checked pattern as RaiseTimeDeadband, with its own notice name.
        /// </summary>
        public int ClearTimeDeadband
        {
            get
            {
                return _TimeDeadbandClearSeconds;
            }
            set
            {
                if ( value != _TimeDeadbandClearSeconds )
                {
                    this._TimeDeadbandClearSeconds = value;
                    this.NotifyPropertyChanged("ClearTimeDeadband"); 
      
                }

            }
        }

        /// <summary>
        /// LoLo threshold as a string from its own scaling object. The setter announces only when
        /// SetValue reports a change, so a value that SetValue treats as unchanged raises nothing.
        /// </summary>
        public string LoLoLevel
        {
            get
            {
                return loLo.GetValue(isScaled, isForceFloat);
            } 
            set
            {
                if (loLo.SetValue(value, isScaled, isForceFloat))
                {
                    NotifyPropertyChanged("LoLoLevel");
                }
            }
        }
        /// <summary>
        /// A change to this flag raises one notice under its own name and touches no other flag.
        /// </summary>
        public bool LoLoEnabled
        {
            get
            {
                return _LoLoEnabled;
            }
            set
            {
                if ( value != _LoLoEnabled )
                {
                    this._LoLoEnabled = value;
                    this.NotifyPropertyChanged("LoLoEnabled");   
                }

            }

        }
        public bool LoEnabled
        {
            get
            {
                return _LoEnabled;
            }
            set
            {
                if ( value != _LoEnabled )
                {
                    this._LoEnabled = value;
                    this.NotifyPropertyChanged("LoEnabled");   
                }

            }
        } 
        public bool HiEnabled
        {
            get
            {
                return _HiEnabled;
            }
            set
            {
                if ( value != _HiEnabled )
                {
                    this._HiEnabled = value;
                    this.NotifyPropertyChanged("HiEnabled");   
                }

            }

        }
        public bool HiHiEnabled
        {
            get
            {
                return _HiHiEnabled;
            }
            set
            {
                if ( value != _HiHiEnabled )
                {
                    this._HiHiEnabled = value;
                    this.NotifyPropertyChanged("HiHiEnabled");   
                }
            }
        }
        //title says it all...enables or disables the underange from firing a level change event
        public bool UnderrangeEnabled
        {
            get
            {
                return _UnderRangeEnabled;
            }
            set
            {
                if (value != _UnderRangeEnabled)
                {
                    this._UnderRangeEnabled = value;
                    this.NotifyPropertyChanged("UnderrangeEnabled");
                }

            }
        }
        //title says it all...enables or disables the overrange from firing a level change event
        public bool OverrangeEnabled
        {
            get
            {
                return _OverRangeEnabled;
            }
            set
            {
                if (value != _OverRangeEnabled)
                {
                    this._OverRangeEnabled = value;
                    this.NotifyPropertyChanged("OverrangeEnabled");
                }
            }
        }

        /// <summary>
        /// True when any of the six trending flags is set. It has no field of its own, and none of
        /// those six setters raises a notice under this name.
        /// </summary>
        public Boolean DynamicTrendingEnabled
        {
            get
            {
                // The non-short-circuit | evaluates all six getters. For example, with only
                // HiCausesDynamicTrending on, the result is true; turning that flag off makes it
                // false.
                return
                    (HiHiCausesDynamicTrending |
                    HiCausesDynamicTrending |
                    LoCausesDynamicTrending |
                    LoLoCausesDynamicTrending |
                    OverrangeCausesDynamicTrending |
                    UnderrangeCausesDynamicTrending);
            
            }
        }
        /// <summary>
        /// This flag, together with the five below it, is read by DynamicTrendingEnabled.
        /// </summary>
        public bool LoLoCausesDynamicTrending
        {
            get
            {
                return _LoLoCausesDynamicTrending;
            }
            set
            {
                if (value != _LoLoCausesDynamicTrending)
                {
                    this._LoLoCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("LoLoCausesDynamicTrending");
                }
            }
        }

      
        public bool LoCausesDynamicTrending
        {
            get
            {
                return _LoCausesDynamicTrending;
            }
            set
            {
                if (value != _LoCausesDynamicTrending)
                {
                    this._LoCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("LoCausesDynamicTrending");

                }

            }
        } 
        public bool HiCausesDynamicTrending
        {
            get
            {
                return _HiCausesDynamicTrending;
            }
            set
            {
                if (value != _HiCausesDynamicTrending)
                {
                    
                    this._HiCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("HiCausesDynamicTrending");
                    
                    

                }

            }
        }

        public bool HiHiCausesDynamicTrending
        {
            get
            {
                return _HiHiCausesDynamicTrending;
            }
            set
            {
                if (value != _HiHiCausesDynamicTrending)
                {
                    this._HiHiCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("HiHiCausesDynamicTrending");


                }

            }
        }

        public bool UnderrangeCausesDynamicTrending
        {
            get
            {
                return _UnderRangeCausesDynamicTrending;
            }
            set
            {
                if (value != _UnderRangeCausesDynamicTrending)
                {
                    this._UnderRangeCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("UnderrangeCausesDynamicTrending");


                }

            }
        }

        public bool OverrangeCausesDynamicTrending
        {
            get
            {
                return _OverRangeCausesDynamicTrending;
            }
            set
            {
                if (value != _OverRangeCausesDynamicTrending)
                {
                    this._OverRangeCausesDynamicTrending = value;
                    this.NotifyPropertyChanged("OverrangeCausesDynamicTrending");


                }

            }
        } 

            /// <summary>
            /// TimeSpan compares by ticks, so setting one minute when sixty seconds is already
            /// stored raises no notice.
            /// </summary>
            public TimeSpan DynamicTrendingFrequency
            {
                get
                {
                    return _TrendingFrequencyTimeSpan;
                }
                set
                {
                    if (value != _TrendingFrequencyTimeSpan)
                    {
                        this._TrendingFrequencyTimeSpan = value;
                        this.NotifyPropertyChanged("DynamicTrendingFrequency");
                    }
                }
            }


        /// <summary>
        /// Lo threshold through loScaling; the same notice rule applies as for LoLoLevel.
        /// </summary>
        public string LoLevel
        {
            get
            {
                return loScaling.GetValue(isScaled, isForceFloat);
            }
            set
            {
                if (loScaling.SetValue(value, isScaled, isForceFloat))
                {
                    this.NotifyPropertyChanged("LoLevel");
                }
            }
        }
        
        public string HiLevel
        {
            get
            {
                return hiScaling.GetValue(isScaled, isForceFloat);
            }
            set
            {
                if (hiScaling.SetValue(value, isScaled, isForceFloat))
                {
                    this.NotifyPropertyChanged("HiLevel");
                }
                
            }
        }
        public string HiHiLevel
        {
            get
            {
                return hiHi.GetValue(isScaled, isForceFloat);
            }
            set
            {
                if (hiHi.SetValue(value, isScaled, isForceFloat))
                {
                    this.NotifyPropertyChanged("HiHiLevel");
                }
                
            }
        }

        /// <summary>
        /// Under-range threshold through its own scaling object; the notice is raised only when
        /// SetValue reports a change.
        /// </summary>
        public string UnderrangeLevel
        {
            get
            {
                return underRange.GetValue(isScaled, isForceFloat);
            }
            set
            {
                if (underRange.SetValue(value, isScaled, isForceFloat))
                {
                    this.NotifyPropertyChanged("UnderrangeLevel");
                }
                
            }
        }

        /// <summary>
        /// Over-range threshold through its own scaling object; the notice is raised only when
        /// SetValue reports a change.
        /// </summary>
        public string OverrangeLevel
        {
            get
            {
                return overRange.GetValue(isScaled, isForceFloat);
            }
            set
            {
                if (overRange.SetValue(value, isScaled, isForceFloat))
                {
                    this.NotifyPropertyChanged("OverrangeLevel");
                }
                
            }
        }
        /// <summary>
        /// Contact and dial-in are exclusive for each level. Turning contact on clears dial-in
        /// through its setter, which raises its own notice before this one.
        /// </summary>
        public bool LoLoCausesContact
        {
                get
            {
                return _LoLoCausesContact;
            }
                set
            {
                if (value != _LoLoCausesContact)
                {
                    // The field is set before the dial-in setter runs, so a listener handling the
                    // dial-in notice already sees contact on. The nested call passes false, which
                    // never turns contact back off, so the recursion stops after one step.
                    this._LoLoCausesContact = value;
                    //can't have both dial in and contact
                    if(_LoLoCausesContact)
                        LoLoCausesDynamicDialin = false;

                    this.NotifyPropertyChanged("LoLoCausesContact");
                }
            }
        }
        public bool LoCausesContact
        {
            get
            {
                return _LoCausesContact;
            }
            set
            {
                if (value != _LoCausesContact)
                {
                    this._LoCausesContact = value;
                    //can't have both dial in and contact
                    if (_LoCausesContact)
                        LoCausesDynamicDialin = false;
                    this.NotifyPropertyChanged("LoCausesContact");
                }
            }
        }
        public bool HiCausesContact
        {
            get
            {
                return _HiCausesContact;
            }
            set
            {
                if (value != _HiCausesContact)
                {
                    this._HiCausesContact = value;
                    //can't have both dial in and contact
                    if (_HiCausesContact)
                        HiCausesDynamicDialin = false;
                    this.NotifyPropertyChanged("HiCausesContact");
                }
            }
        } 
        public bool HiHiCausesContact
        {
            get
            {
                return _HiHiCausesContact;
            }
            set
            {
                if (value != _HiHiCausesContact)
                {
                    this._HiHiCausesContact = value;
                    //can't have both dial in and contact
                    if (_HiHiCausesContact)
                        HiHiCausesDynamicDialin = false;
                    this.NotifyPropertyChanged("HiHiCausesContact");
                }
            }
        }

        public bool UnderrangeCausesContact
        {
            get
            {
                return _UnderRangeCausesContact;
            }
            set
            {
                if (value != _UnderRangeCausesContact)
                {
                    this._UnderRangeCausesContact = value;
                    //can't have both dial in and contact
                    if (_UnderRangeCausesContact)
                        UnderrangeCausesDynamicDialin = false;
                    this.NotifyPropertyChanged("UnderrangeCausesContact");
                }
            }
        }

        public bool OverrangeCausesContact
        {
            get
            {
                return _OverRangeCausesContact;
            }
            set
            {
                if (value != _OverRangeCausesContact)
                {
                    // Turning contact off leaves dial-in untouched, so both flags can end up off.
                    this._OverRangeCausesContact = value;
                    //can't have both dial in and contact
                    if (_OverRangeCausesContact)
                        OverrangeCausesDynamicDialin = false;
                    this.NotifyPropertyChanged("OverrangeCausesContact");
                }
            }
        }

        /// <summary>
        /// Turning dial-in on clears contact, and the contact setter then leaves this flag on, so
        /// the pair ends with only dial-in on.
        /// </summary>
        public bool LoLoCausesDynamicDialin
        {
            get
            {
                return _LoLoCausesDynamicDialin;
            }
            set
            {
                if (value != _LoLoCausesDynamicDialin)
                {
                    // Example: with contact on and dial-in off, setting dial-in true stores it
                    // first. The contact setter then turns contact off and announces that, and
                    // this setter announces dial-in last.
                    this._LoLoCausesDynamicDialin = value;
                    if (_LoLoCausesDynamicDialin == true)
                        LoLoCausesContact = false;
                    this.NotifyPropertyChanged("LoLoCausesDynamicDialin");
                }
            }
        
        }

        public bool LoCausesDynamicDialin
        {
            get
            {
                return _LoCausesDynamicDialin;
            }
            set
            {
                if (value != _LoCausesDynamicDialin)
                {
                    this._LoCausesDynamicDialin = value;
                    if (_LoCausesDynamicDialin == true)
                        LoCausesContact = false;
                    this.NotifyPropertyChanged("LoCausesDynamicDialin");
                }
            }
        } 
        public bool HiCausesDynamicDialin
        {
            get
            {
                return _HiCausesDynamicDialin;
            }
            set
            {
                if (value != _HiCausesDynamicDialin)
                {
                    this._HiCausesDynamicDialin = value;
                    if (_HiCausesDynamicDialin == true)
                        HiCausesContact = false;
                    this.NotifyPropertyChanged("HiCausesDynamicDialin");
                }
            }
        } 

        /// <summary>
        /// Same pairing as the other dial-in setters, here against HiHiCausesContact.
        /// </summary>
        public bool HiHiCausesDynamicDialin
        {
            get
            {
                return _HiHiCausesDynamicDialin;
            }
            set
            {
                if (value != _HiHiCausesDynamicDialin)
                {
                    this._HiHiCausesDynamicDialin = value;
                    if (_HiHiCausesDynamicDialin == true)
                        HiHiCausesContact = false;
                    this.NotifyPropertyChanged("HiHiCausesDynamicDialin");
                }
            }
        }

        public bool UnderrangeCausesDynamicDialin
        {
            get
            {
                return _UnderRangeCausesDynamicDialin;
            }
            set
            {
                if (value != _UnderRangeCausesDynamicDialin)
                {
                    this._UnderRangeCausesDynamicDialin = value;
                    if (_UnderRangeCausesDynamicDialin == true)
                        UnderrangeCausesContact = false;
                    this.NotifyPropertyChanged("UnderrangeCausesDynamicDialin");
                }
            }
        }

        public bool OverrangeCausesDynamicDialin
        {
            get
            {
                return _OverRangeCausesDynamicDialin;
            }
            set
            {
                if (value != _OverRangeCausesDynamicDialin)
                {
                    this._OverRangeCausesDynamicDialin = value;
                    if (_OverRangeCausesDynamicDialin == true)
                        OverrangeCausesContact = false;
                    this.NotifyPropertyChanged("OverrangeCausesDynamicDialin");
                }
            }
        }

        /// <summary>
        /// The WITS action for this threshold; assigning the same enum value raises no notice.
        /// </summary>
        public WitsActionType LoLoWitsAction
        {
            get
            {
                return _LoLoWitsAction;
            }
            set
            {
                if (value != _LoLoWitsAction)
                {
                    this._LoLoWitsAction = value;
                    this.NotifyPropertyChanged("LoLoWitsAction");
                }
            }
        }
        public WitsActionType LoWitsAction
        {
            get
            {
                return _LoWitsAction;
            }
            set
            {
                if (value != _LoWitsAction)
                {
                    this._LoWitsAction = value;
                    this.NotifyPropertyChanged("LoWitsAction");
                }
            }
        } 
        public WitsActionType HiWitsAction
        {
            get
            {
                return _HiWitsAction;
            }
            set
            {
                if (value != _HiWitsAction)
                {
                    this._HiWitsAction = value;
                    this.NotifyPropertyChanged("HiWitsAction");
                }
            }
        }
        public WitsActionType HiHiWitsAction
        {
            get
            {
                return _HiHiWitsAction;
            }
            set
            {
                if (value != _HiHiWitsAction)
                {
                    this._HiHiWitsAction = value;
                    this.NotifyPropertyChanged("HiHiWitsAction");
                }

            }
        }

        public WitsActionType UnderrangeWitsAction
        {
            get
            {
                return _UnderrangeWitsAction;
            }
            set
            {
                if (value != _UnderrangeWitsAction)
                {
                    this._UnderrangeWitsAction=value;
                    this.NotifyPropertyChanged("UnderrangeWitsAction");
                }

            }
        }
        public WitsActionType OverrangeWitsAction
        {
            get
            {
                return _OverrangeWitsAction;
            }
            set
            {
                if (value != _OverrangeWitsAction)
                {
                    this._OverrangeWitsAction = value;
                    this.NotifyPropertyChanged("OverrangeWitsAction");
                }

            }
        }

        /// <summary>
        /// Passes the same IPointScaling and rawMax to all seven scaling objects in turn; it raises
        /// no change notices.
        /// </summary>
        public void ApplyNewScaling(IPointScaling ips, int rawMax )
        {

          
            levelDeadband.ApplyNewScaling(ips, rawMax);
            loLo.ApplyNewScaling(ips, rawMax);
            loScaling.ApplyNewScaling(ips,rawMax);
            hiScaling.ApplyNewScaling(ips, rawMax);
            hiHi.ApplyNewScaling(ips, rawMax);
            underRange.ApplyNewScaling(ips, rawMax);
            overRange.ApplyNewScaling(ips, rawMax);
        }
    }
}
