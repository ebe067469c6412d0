/*
 * Models a binary input point on top of the shared Point base. It adds settings for whether on and
 * off transitions cause contact or dynamic dial-in, on and off time deadbands, and a
 * WitsActionType value. The main constructor seeds each setting from DefaultSettingsManager, and
 * the copy constructor takes them from another instance. The plain setters store a value and raise
 * a property-changed notification only when it differs. The two dynamic dial-in flags are coupled:
 * reading one reloads it from its default while the other is set, and enabling one resets its
 * matching contact flag.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;
namespace PointCommon
{
    public class BinaryInputPoint : Point
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #region Constructors ------------------------------------------------
        public BinaryInputPoint(int groupNumber, 
                                    int pointNumber,
                                    int defaultVariation,
                                    int defaultEventVariation,
                                    EventClassType defaultEventClass, 
                                    string name, 
                                    string descriptionShort, 
                                    string descriptionLong,
                                    PointNature nature):base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass,
                                                             name, descriptionShort, descriptionLong,nature)
        {
            // The starting mode is cast from Consts.MILLISECONDS_TIME_OF_OCCURRENCE and written
            // straight to the field, so it never passes through the check in SetEventMode.
            _eventMode = (PointEventModeType)Consts.MILLISECONDS_TIME_OF_OCCURRENCE;
            // Each flag is true for any stored default other than Consts.FALSE; the casts require
            // the manager to return a string here and an int or WitsActionType below, otherwise an
            // InvalidCastException is thrown.
            onCausesContact = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OnCausesContact) != Consts.FALSE);
            offCausesContact = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OffCausesContact) != Consts.FALSE);
            onCausesDynamicDialin = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OnCausesDynamicDialin) != Consts.FALSE);
            offCausesDynamicDialin = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OffCausesDynamicDialin) != Consts.FALSE);
            onTimeDeadband = (int)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OnDeadband);
            offTimeDeadband = (int)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OffDeadband);
            witsActionDi = (WitsActionType)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.WitsActionDi);
        }
        /// <summary>
        /// After the base copy, every subclass field is taken from the source, so the clone keeps
        /// the source's settings instead of reloading defaults.
        /// </summary>
        public BinaryInputPoint(BinaryInputPoint _existing) : base(_existing)
        {
            _eventMode = _existing._eventMode;
            onCausesContact = _existing.onCausesContact;
            offCausesContact = _existing.offCausesContact;
            onCausesDynamicDialin = _existing.onCausesDynamicDialin;
            offCausesDynamicDialin = _existing.offCausesDynamicDialin;
            onTimeDeadband = _existing.onTimeDeadband;
            offTimeDeadband = _existing.offTimeDeadband;
            witsActionDi = _existing.witsActionDi;
        }
        #endregion ------------------------------------------

        #region Properties ------------------------------------------------
        private bool onCausesContact;
        public bool OnCausesContact 
        {
            get
            {
                return onCausesContact;
            }
            set
            {
                // The guard means assigning the current value raises no notification; the other
                // simple setters below work the same way.
                if (value != onCausesContact)
                {
                    onCausesContact = value;
                    NotifyPropertyChanged("OnCausesContact");
                }
            }
        }

        private bool offCausesContact;
        public bool OffCausesContact
        {
            get
            {
                return offCausesContact;
            }
            set
            {
                if (value != offCausesContact)
                {
                    offCausesContact = value;
                    NotifyPropertyChanged("OffCausesContact");
                }
            }
        }

        private bool onCausesDynamicDialin;
        public bool OnCausesDynamicDialin
        {
            get
            {
                // Reading has a side effect: while offCausesDynamicDialin is true, the stored on
                // flag is overwritten with its configured default on every read, so a value set
                // earlier is replaced on the next read.
                if (offCausesDynamicDialin == true)
                {
                    onCausesDynamicDialin = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OnCausesDynamicDialin) != Consts.FALSE);
                }
                return onCausesDynamicDialin;
            }
            set
            {
                if (value != onCausesDynamicDialin)
                {
                    onCausesDynamicDialin = value;

                    // Enabling dial-in for the on transition resets OnCausesContact to its
                    // default. The field is written directly, so the notification is raised by
                    // hand, even when the value did not change.
                    if (onCausesDynamicDialin == true)
                    {
                        onCausesContact = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OnCausesContact) != Consts.FALSE);
                        NotifyPropertyChanged("OnCausesContact");
                    }

                    // Both dial-in names are announced because each getter reads the other field,
                    // so changing one can alter what the other returns.
                    NotifyPropertyChanged("OnCausesDynamicDialin");
                    NotifyPropertyChanged("OffCausesDynamicDialin");
                }
            }
        }
        private bool offCausesDynamicDialin;
        public bool OffCausesDynamicDialin
        {
            get
            {
                // Mirrors the on getter: while onCausesDynamicDialin is true, the off flag is
                // reloaded from its default on every read.
                if (onCausesDynamicDialin == true)
                {
                    offCausesDynamicDialin = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OffCausesDynamicDialin) != Consts.FALSE);
                }
                return offCausesDynamicDialin;
            }
            set
            {
                if (value != offCausesDynamicDialin)
                {
                    offCausesDynamicDialin = value;

                    // Same as the on setter, but resets OffCausesContact instead.
                    if (offCausesDynamicDialin == true)
                    {
                        offCausesContact = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.OffCausesContact) != Consts.FALSE);
                        NotifyPropertyChanged("OffCausesContact");
                    }

                    NotifyPropertyChanged("OnCausesDynamicDialin");
                    NotifyPropertyChanged("OffCausesDynamicDialin");
                }
            }
        }
        
        private int onTimeDeadband;
        public int OnTimeDeadband
        {
            get
            {
                return onTimeDeadband;
            }
            set
            {
                // No range check is made, so any int, negative ones included, is stored.
                if (value != onTimeDeadband)
                {
                    onTimeDeadband = value;
                    NotifyPropertyChanged("OnTimeDeadband");
                }
            }
        }

        private int offTimeDeadband;
        public int OffTimeDeadband
        {
            get
            {
                return offTimeDeadband;
            }
            set
            {
                if (value != offTimeDeadband)
                {
                    offTimeDeadband = value;
                    NotifyPropertyChanged("OffTimeDeadband");
                }
            }
        }

        private WitsActionType witsActionDi;
        public WitsActionType WitsActionDi
        {
            get
            {
                return witsActionDi;
            }
            set
            {
                if (value != witsActionDi)
                {
                    witsActionDi = value;
                    NotifyPropertyChanged("WitsActionDi");
                }
            }

        }

        /// <summary>
        /// Computed from the current GroupNumber on each read; nothing is cached in this class.
        /// </summary>
        public List<GroupAndVariation> AllMatchingGroupsAndVariations
        {
            get { return GroupAndVariation.GetMatchingGroupsAndVariations(GroupNumber); }
        }

        public List<GroupAndVariation> AllMatchingEventGroupsAndVariations
        {
            get { return GroupAndVariation.GetMatchingEventGroupsAndVariations(GroupNumber); }
        }


        /// <summary>
        /// Only SAME_AS_STATIC and TIME_OF_OCCURRENCE are accepted, and any other new value throws
        /// ArgumentException. Passing the current mode returns before the check, so it never
        /// throws.
        /// </summary>
        protected override void SetEventMode(PointEventModeType value)
        {
            if (value != _eventMode)
            {
                if (value == PointEventModeType.SAME_AS_STATIC || value == PointEventModeType.TIME_OF_OCCURRENCE)
                {
                    _eventMode = value;
                    NotifyPropertyChanged("EventMode");
                    // The event group list is announced as well, so bindings re-read it after the
                    // mode changes.
                    NotifyPropertyChanged("AllMatchingEventGroupsAndVariations");
                }
                else
                {
                    throw new ArgumentException("Invalid argument to BinaryInputPoint.set_EventMode: " + value.ToString());
                }
            }
        }

        #endregion ------------------------------------------
    }

}
