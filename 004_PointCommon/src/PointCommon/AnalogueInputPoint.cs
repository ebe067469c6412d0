/*
 * Models an analogue input point whose value-change deadband is held in two linked objects: the
 * public ValueChangeScaling (an AnalogueScaling) and a private LevelChangeEvent. Both constructors
 * build these objects. The first builds them from an IPointScaling, either directly for
 * InternalUnsigned points or through SetupInternalScaling. Both then subscribe to the level-change
 * object's PropertyChanged and re-raise its changes as "PointChange". The setters for Scaled,
 * ForceFloat, the two scaling factors and the channel type push the stored factors and channel
 * type into both objects and raise notifications for the properties that depend on them.
 * DataFormat drives Scaled and ForceFloat, and the voltage channel types reset the scaling factors
 * to a fixed raw range.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using log4net;
using System.ComponentModel;
using Medina;

namespace PointCommon
{
    public class AnalogueInputPoint : Point
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Replaced with a new instance by SetupInternalScaling and, when scaled, by the
        /// CorrespondingIoChanneltype setter, so a reference taken earlier stops tracking the point
        /// after those calls.
        /// </summary>
        public AnalogueScaling ValueChangeScaling;

        /// <summary>
        /// Assigned on both constructor paths before the constructor subscribes to its
        /// PropertyChanged event.
        /// </summary>
        private LevelChangeEvent _levelChange;

        #region privateVariables

        private bool _valueCausesContact;
        /// <summary>
        /// Passed with _forceFloat to ValueChangeScaling's GetValue and SetValueNoOffset, so these
        /// two flags decide how the deadband string is read and written.
        /// </summary>
        private bool _scaled;
        private bool _forceFloat;
        /// <summary>
        /// The two factors are set to a fixed raw range by the channel type setter, or derived by
        /// SetScalingFactorsFromMultiplierAndOffset. They are fed together with the channel type to
        /// both scaling objects.
        /// </summary>
        private float _upperScalingFactor;
        private float _lowerScalingFactor;

        // Analogue Type
        private DataFormatType _dataFormat;
        private ChannelType _correspondingIoChanneltype;

        #endregion

        /// <summary>
        /// Event mode starts as CosOnRange, so later changes to the factors or channel type
        /// rederive the level-change values until the mode is changed.
        /// </summary>
        public AnalogueInputPoint(
            int groupNumber,
            int pointNumber,
            int defaultVariation,
            int defaultEventVariation,
            EventClassType defaultEventClass,
            string name,
            string descriptionShort,
            string descriptionLong,
            Point.PointNature nature,
            IPointScaling ips) : base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, nature)
        {

            // Set up the Event Mode:
            _eventMode = PointEventModeType.CosOnRange;

            // Set the contact causing so that the GUI can set it before the Scaling is done 
            _valueCausesContact = false;

            // InternalUnsigned points stay unscaled, with multiplier 1 and offset 0 over the raw
            // limits from ips. Other natures are set up by point name in SetupInternalScaling.
            if (this.Nature == Point.PointNature.InternalUnsigned)
            {
                _scaled = false;
                ValueChangeScaling = new AnalogueScaling(ips.LowerRawScaling, ips.UpperRawScaling, "", 1, 0);
                _levelChange = new LevelChangeEvent(ValueChangeScaling, _scaled);
            }
            else
            {
                // The false argument matters: _levelChange is still null here, and the retaining
                // branch calls methods on it.
                this.SetupInternalScaling(name, nature, ips, false);
            }

            this.OverrangeAndUnderrangeSetWits = false;

            // Must follow both branches above, since either one may be the one that creates
            // _levelChange.
            _levelChange.PropertyChanged += new PropertyChangedEventHandler(PointRange_PropertyChanged);
        }

        /// <summary>
        /// Any property change on the level-change object, whatever its name, is re-raised as a
        /// single "PointChange" notification.
        /// </summary>
        void PointRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged("PointChange");
        }



        /// <summary>
        /// Copies fields directly rather than through the setters, so no notifications fire and no
        /// multiplier or offset is recalculated. The scaling and level-change objects are new
        /// instances built from the source's objects.
        /// </summary>
        public AnalogueInputPoint(AnalogueInputPoint _existing)
            : base(_existing)
        {
            _eventMode = _existing.EventMode;
            _forceFloat = _existing._forceFloat;
            _dataFormat = _existing._dataFormat;
            _valueCausesContact = _existing._valueCausesContact;
            _scaled = _existing._scaled;
            ValueChangeScaling = new AnalogueScaling(_existing.ValueChangeScaling);
            _correspondingIoChanneltype = _existing._correspondingIoChanneltype;
            _levelChange = new LevelChangeEvent(_existing._levelChange);
            _upperScalingFactor = _existing._upperScalingFactor;
            _lowerScalingFactor = _existing._lowerScalingFactor;

            this.OverrangeAndUnderrangeSetWits = _existing.OverrangeAndUnderrangeSetWits;

            // Subscribes to the copy's own level-change object, not the source's.
            _levelChange.PropertyChanged += new PropertyChangedEventHandler(PointRange_PropertyChanged);
        }


        #region PublicProperties

        /// <summary>
        /// Int16 and Int32 turn Scaled and ForceFloat on, and Float32 and Double64 turn them off.
        /// Any other format value changes only the stored format. Scaled is set before ForceFloat,
        /// and each setter recalculates both scaling objects when its own flag changes.
        /// </summary>
        public virtual DataFormatType DataFormat
        {
            get
            {
                return _dataFormat;
            }
            set
            {
                if (_dataFormat != value)
                {
                    _dataFormat = value;
                    switch (_dataFormat)
                    {
                        case DataFormatType.Int16:
                        case DataFormatType.Int32:
                            this.Scaled = true;
                            this.ForceFloat = true;
                            break;
                        case DataFormatType.Float32:
                        case DataFormatType.Double64:
                            this.Scaled = false;
                            this.ForceFloat = false;
                            break;
                    }
                    this.NotifyPropertyChanged("DataFormat");
                }
            }
        }


        /// <summary>
        /// The deadband as a string. Both directions go through ValueChangeScaling with the current
        /// flags, and a notification is raised only when SetValueNoOffset reports success.
        /// </summary>
        public string ValueChangeNoOffset
        {
            get
            {
                return ValueChangeScaling.GetValue(_scaled, _forceFloat);
            }
            set
            {
                if (ValueChangeScaling.SetValueNoOffset(value, _scaled, _forceFloat))
                {
                    NotifyPropertyChanged("ValueChangeNoOffset");
                }
            }
        }

        public bool Scaled
        {
            get
            {
                return _scaled;
            }
            set
            {
                if (value != _scaled)
                {
                    _scaled = value;
                    this.NotifyPropertyChanged("Scaled");
                    // The multiplier and offset are recomputed from the stored factors before the
                    // level-change object is told the new flag.
                    ValueChangeScaling.SetMultiplierAndOffset(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetMultiplierAndOffsetFromScalingFactors(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetScaled(_scaled);
                    this.NotifyPropertyChanged("ValueChangeNoOffset");
                    this.NotifyPropertyChanged("ValueChangeUnits");
                }
            }
        }

        public bool ForceFloat
        {
            get
            {
                return _forceFloat;
            }
            set
            {
                if (value != _forceFloat)
                {
                    _forceFloat = value;
                    this.NotifyPropertyChanged("ForceFloat");
                    // Same recalculation sequence as Scaled, ending with the level-change object's
                    // force-float flag.
                    ValueChangeScaling.SetMultiplierAndOffset(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetMultiplierAndOffsetFromScalingFactors(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetForceFloat(_forceFloat);
                    this.NotifyPropertyChanged("ValueChangeNoOffset");
                    this.NotifyPropertyChanged("ValueChangeUnits");
                }
            }
        }

        /// <summary>
        /// A change reapplies the factors to both objects, rederives the level-change values in
        /// CosOnRange mode, then writes the current deadband string back through the new multiplier
        /// and offset.
        /// </summary>
        public float UpperScalingFactor
        {
            get
            {
                return _upperScalingFactor;
            }
            set
            {

                if (value != _upperScalingFactor)
                {
                    _upperScalingFactor = value;
                    ValueChangeScaling.SetMultiplierAndOffset(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetMultiplierAndOffsetFromScalingFactors(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    if (_eventMode == PointEventModeType.CosOnRange)
                    {
                        _levelChange.SetValuesFromRawScalingFactors();
                    }
                    // Reads the deadband string and sets it back, so ValueChangeScaling stores it
                    // again under the multiplier and offset just computed.
                    bool affirmative = ValueChangeScaling.SetValueNoOffset(this.ValueChangeNoOffset, this.Scaled, this.ForceFloat);
                    this.NotifyPropertyChanged("UpperScalingFactor");
                }
            }
        }

        /// <summary>
        /// Mirrors UpperScalingFactor. A caller that sets both factors in turn runs the
        /// recalculation twice, the first time with the new upper factor and the old lower one.
        /// </summary>
        public float LowerScalingFactor
        {
            get
            {
                return _lowerScalingFactor;
            }
            set
            {
                if (value != _lowerScalingFactor)
                {
                    _lowerScalingFactor = value;
                    ValueChangeScaling.SetMultiplierAndOffset(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetMultiplierAndOffsetFromScalingFactors(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    if (_eventMode == PointEventModeType.CosOnRange)
                    {
                        _levelChange.SetValuesFromRawScalingFactors();
                    }
                    ValueChangeScaling.SetValueNoOffset(this.ValueChangeNoOffset, this.Scaled, this.ForceFloat);
                    this.NotifyPropertyChanged("LowerScalingFactor");
                }
            }
        }

        /// <summary>
        /// Maps each end of the channel's fixed raw range through raw * multiplier + offset. For
        /// example, AnalogueVoltageDc with multiplier 0.001 and offset 0 gives upper 10000 * 0.001
        /// = 10 and lower -10. The channelType argument only picks the range; the setters apply the
        /// point's own CorrespondingIoChanneltype.
        /// </summary>
        public void SetScalingFactorsFromMultiplierAndOffset(float multipler, float offset, ChannelType channelType)
        {
            float lower = 0;
            float upper = 0;
            // For any channel type outside these four voltage types, both factors are left
            // unchanged.
            if (channelType == ChannelType.AnalogueVoltagedB
                || channelType == ChannelType.AnalogueVoltageDc
                || channelType == ChannelType.AnalogueVoltageReturnLoss
                || channelType == ChannelType.AnalogueVoltageAc
                )
            {
                switch (channelType)
                {
                    case ChannelType.AnalogueVoltagedB:
                    case ChannelType.AnalogueVoltageReturnLoss:
                        lower = -20000;
                        upper = 20000;
                        break;
                    case ChannelType.AnalogueVoltageDc:
                        lower = -10000;
                        upper = 10000;
                        break;
                    case ChannelType.AnalogueVoltageAc:
                        lower = 0;
                        upper = 32767;
                        break;
                }

                // Upper is assigned first, so its setter runs with the old lower factor still in
                // place.
                this.UpperScalingFactor = (upper * multipler) + offset;
                this.LowerScalingFactor = (lower * multipler) + offset;
            }
        }

        /// <summary>
        /// The getter passes the Scaled flag to GetUnits. The setter notifies even when the value
        /// has not changed.
        /// </summary>
        public string ValueChangeUnits
        {
            get
            {
                return ValueChangeScaling.GetUnits(this.Scaled);
            }
            set
            {
                this.ValueChangeScaling.SetUnits(value);
                this.NotifyPropertyChanged("ValueChangeUnits");
            }
        }


        public bool ValueCausesContact
        {
            get
            {
                return _valueCausesContact;
            }
            set
            {
                if (value != _valueCausesContact)
                {
                    _valueCausesContact = value;
                    this.NotifyPropertyChanged("ValueCausesContact");
                }
            }
        }


        /// <summary>
        /// On a change, a voltage type resets both factors to that type's raw range and clears the
        /// units. When the point is scaled, it also replaces ValueChangeScaling with a multiplier
        /// 1, offset 0 instance. The shared recalculation then runs for every type.
        /// </summary>
        public ChannelType CorrespondingIoChanneltype
        {
            get
            {
                return _correspondingIoChanneltype;
            }
            set
            {
                if (value != _correspondingIoChanneltype)
                {
                    _correspondingIoChanneltype = value;
                    switch (_correspondingIoChanneltype)
                    {
                        case ChannelType.AnalogueVoltagedB:
                        case ChannelType.AnalogueVoltageReturnLoss:
                            if (_scaled)
                            {
                                _levelChange.SetScaled(true);
                                // ValueChangeUnits is read here, before SetUnits below clears the
                                // units, so the new instance starts with the previous units
                                // string.
                                ValueChangeScaling = new AnalogueScaling(-20000, 20000, ValueChangeUnits, 1, 0);
                            }
                            // Writes the fields directly rather than through the factor setters,
                            // so the recalculation below runs once instead of twice.
                            _lowerScalingFactor = -20000;
                            _upperScalingFactor = 20000;
                            ValueChangeScaling.SetUnits("");
                            break;
                        case ChannelType.AnalogueVoltageDc:
                            if (_scaled)
                            {
                                _levelChange.SetScaled(true);
                                ValueChangeScaling = new AnalogueScaling(-10000, 10000, ValueChangeUnits, 1, 0);
                            }
                            _lowerScalingFactor = -10000;
                            _upperScalingFactor = 10000;
                            ValueChangeScaling.SetUnits("");
                            break;
                        case ChannelType.AnalogueVoltageAc:
                            if (_scaled)
                            {
                                _levelChange.SetScaled(true);
                                ValueChangeScaling = new AnalogueScaling(0, 32767, ValueChangeUnits, 1, 0);
                            }
                            _lowerScalingFactor = 0;
                            _upperScalingFactor = 32767;
                            ValueChangeScaling.SetUnits("");
                            break;
                    }
                    // Also runs for channel types with no case above, using whatever factors were
                    // already stored.
                    ValueChangeScaling.SetMultiplierAndOffset(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    _levelChange.SetMultiplierAndOffsetFromScalingFactors(_upperScalingFactor, _lowerScalingFactor, this.CorrespondingIoChanneltype);
                    if (_eventMode == PointEventModeType.CosOnRange)
                    {
                        _levelChange.SetValuesFromRawScalingFactors();
                    }
                    bool affirmative = ValueChangeScaling.SetValueNoOffset(this.ValueChangeNoOffset, this.Scaled, this.ForceFloat);
                    this.NotifyPropertyChanged("CorrespondingIoChanneltype");
                    this.NotifyPropertyChanged("Scaled");
                    this.NotifyPropertyChanged("ValueChangeNoOffset");
                    this.NotifyPropertyChanged("ValueChangeUnits");
                }
            }
        }

        /// <summary>
        /// Compares references, not contents, and raises "PointChange" itself. Only the
        /// constructors subscribe to PropertyChanged, and this setter does not subscribe to the
        /// object it assigns.
        /// </summary>
        public LevelChangeEvent LevelChange
        {
            get
            {
                return _levelChange;
            }
            set
            {
                if (!ReferenceEquals(_levelChange, value))
                {
                    _levelChange = value;
                    this.NotifyPropertyChanged("PointChange");
                }
            }
        }

        /// <summary>
        /// Recomputed from GroupNumber on every read, so it has no backing state to refresh.
        /// </summary>
        public List<GroupAndVariation> AllMatchingGroupsAndVariations
        {
            get
            {
                return GroupAndVariation.GetMatchingGroupsAndVariations(this.GroupNumber);
            }
        }

        /// <summary>
        /// SetEventMode raises a notification for this property when the mode changes.
        /// </summary>
        public List<GroupAndVariation> AllMatchingEventGroupsAndVariations
        {
            get
            {
                return GroupAndVariation.GetMatchingEventGroupsAndVariations(this.GroupNumber);
            }
        }

        #endregion


        /// <summary>
        /// Set to false by the first constructor and copied by the copy constructor.
        /// </summary>
        public bool OverrangeAndUnderrangeSetWits;

        /// <summary>
        /// Chooses scaling by point name. The three voltage names select the matching channel type.
        /// With retainOriginalValues true, those names update the existing two objects in place;
        /// with false, they build a new ValueChangeScaling. Every branch leaves _scaled true.
        /// </summary>
        public void SetupInternalScaling(string name, Point.PointNature nature, IPointScaling ips, bool retainOriginalValues)
        {
            switch (name)
            {
                case PhysicalPoints.Scaling.Vdb:
                    _scaled = true;
                    if (retainOriginalValues)
                    {
                        _levelChange.ApplyNewScaling(ips, ChannelType.AnalogueVoltagedB);
                        ValueChangeScaling.ApplyNewScaling(ips, ChannelType.AnalogueVoltagedB);
                    }
                    else
                    {
                        ValueChangeScaling = new AnalogueScaling(ips, ChannelType.AnalogueVoltagedB);
                    }
                    break;
                case PhysicalPoints.Scaling.Vdc:
                    _scaled = true;
                    if (retainOriginalValues)
                    {
                        _levelChange.ApplyNewScaling(ips, ChannelType.AnalogueVoltageDc);
                        ValueChangeScaling.ApplyNewScaling(ips, ChannelType.AnalogueVoltageDc);
                    }
                    else
                    {
                        ValueChangeScaling = new AnalogueScaling(ips, ChannelType.AnalogueVoltageDc);
                    }
                    break;
                case PhysicalPoints.Scaling.Vac:
                    _scaled = true;
                    if (retainOriginalValues)
                    {
                        _levelChange.ApplyNewScaling(ips, ChannelType.AnalogueVoltageAc);
                        ValueChangeScaling.ApplyNewScaling(ips, ChannelType.AnalogueVoltageAc);
                    }
                    else
                    {
                        ValueChangeScaling = new AnalogueScaling(ips, ChannelType.AnalogueVoltageAc);
                    }
                    break;
                default:
                    // This branch builds a new ValueChangeScaling even when retainOriginalValues
                    // is true. Its multiplier is 1 for InternalUnsigned and 0.1 for any other
                    // nature, for example a raw 250 reading as 25.
                    _scaled = true;
                    if (nature == Point.PointNature.InternalUnsigned)
                    {
                        ValueChangeScaling = new AnalogueScaling(ips.LowerRawScaling, ips.UpperRawScaling, "", 1, 0);
                    }
                    else
                    {
                        ValueChangeScaling = new AnalogueScaling(ips.LowerRawScaling, ips.UpperRawScaling, "", 0.1F, 0);
                    }
                    break;
            }
            // Has to run after the switch, because the new level-change object is built from the
            // ValueChangeScaling chosen there.
            if (!retainOriginalValues)
            {
                _levelChange = new LevelChangeEvent(ValueChangeScaling, _scaled);
            }
        }

        /// <summary>
        /// Only None, CosOnContactUpdated and CosOnRange are accepted, and any other value throws
        /// ArgumentException. Passing the current mode does nothing. Changing the mode does not
        /// rederive level-change values; that happens only in CosOnRange, when the factors or
        /// channel type change.
        /// </summary>
        protected override void SetEventMode(PointEventModeType value)
        {
            if (value != _eventMode)
            {
                if (value == PointEventModeType.None
                    || value == PointEventModeType.CosOnContactUpdated
                    || value == PointEventModeType.CosOnRange)
                {
                    _eventMode = value;
                    this.NotifyPropertyChanged("EventMode");
                    this.NotifyPropertyChanged("AllMatchingEventGroupsAndVariations");
                }
                else
                {
                    throw new ArgumentException("Event Mode Must Be None, CosOnContactUpdated, or CosOnRange and not " + value.ToString());
                }
            }

        }
    }
}
