/*
 * Defines a two-value trend direction and a counter input point built on the shared Point base.
 * The main constructor sets the event mode, reads the rollover-causes-contact flag from
 * DefaultSettingsManager and starts the trend at its default. The copy constructor takes those
 * fields from another instance instead. RolloverCausesContact raises a change notification only
 * when its value changes. SetEventMode accepts just two event modes, as the binary input point
 * does.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;
namespace PointCommon
{
    public enum TrendDirection
    {
        Up,
        Down
    }
    public class CounterInputPoint : Point
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors ------------------------------------------------
        public CounterInputPoint(int groupNumber,
                                    int pointNumber,
                                    int defaultVariation,
                                    int defaultEventVariation,
                                    EventClassType defaultEventClass,
                                    string name,
                                    string descriptionShort,
                                    string descriptionLong,
                                    PointNature nature) : base(groupNumber,
                                                                pointNumber,
                                                                defaultVariation,
                                                                defaultEventVariation,
                                                                defaultEventClass,
                                                                name,
                                                                descriptionShort,
                                                                descriptionLong,
                                                                nature)
        {
            // The mode is cast from the constant and assigned to the field directly, bypassing the
            // check in SetEventMode.
            _eventMode = (PointEventModeType)Consts.MILLISECONDS_TIME_OF_OCCURRENCE;
            // Any stored default other than Consts.FALSE enables rollover contact, and the default
            // must be a string for the cast to succeed.
            rolloverCausesContact = ((string)DefaultSettingsManager.GetDefaultValue(DefaultableParameter.RolloverCausesContact) != Consts.FALSE);
            // new TrendDirection() yields the enum's zero value, which is Up, its first member.
            trendSetting = new TrendDirection();
        }
        /// <summary>
        /// Copies the subclass fields after the base copy, so the clone keeps the source's flag and
        /// trend instead of reloading defaults.
        /// </summary>
        public CounterInputPoint(CounterInputPoint _existing) : base(_existing)
        {
            _eventMode = _existing._eventMode;
            rolloverCausesContact = _existing.rolloverCausesContact;
            trendSetting = _existing.trendSetting;
        }
        #endregion ------------------------------------------

        #region Properties ------------------------------------------------

        /// <summary>
        /// Set only by the constructors: Up for a new point, and the source's value for a copy.
        /// </summary>
        private TrendDirection trendSetting;

        private bool rolloverCausesContact;
        public bool RolloverCausesContact
        {
            get
            {
                return rolloverCausesContact;
            }
            set
            {
                if (value != rolloverCausesContact)
                {
                    rolloverCausesContact = value;
                    NotifyPropertyChanged("RolloverCausesContact");
                }
            }
        }

        


        /// <summary>
        /// Computed from GroupNumber each time it is read, with no caching here.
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
        /// A differing value other than SAME_AS_STATIC or TIME_OF_OCCURRENCE throws
        /// ArgumentException, while passing the current mode does nothing.
        /// </summary>
        protected override void SetEventMode(PointEventModeType value)
        {
            if (value != _eventMode)
            {
                if (value == PointEventModeType.SAME_AS_STATIC || value == PointEventModeType.TIME_OF_OCCURRENCE)
                {
                    _eventMode = value;
                    NotifyPropertyChanged("EventMode");
                    // The event group list is announced so bound views refresh it after the mode
                    // changes.
                    NotifyPropertyChanged("AllMatchingEventGroupsAndVariations");
                }
                else
                {
                    throw new ArgumentException("Invalid argument to CounterInputPoint.set_EventMode: " + value.ToString());
                }
            }
        }

        #endregion ------------------------------------------
    }
}
