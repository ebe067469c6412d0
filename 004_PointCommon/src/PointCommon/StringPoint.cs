using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;
using System.Reflection;

namespace PointCommon
{
    /// <summary>
    /// Point that holds a string value. Its event mode is always NoFilter.
    /// </summary>
    public class StringPoint : Point
    {
        //Log object
        private static readonly ILog mLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //Constructors
        public StringPoint(int groupNumber, int pointNumber, int defaultVariation, int defaultEventVariation, EventClassType defaultEventClass, string name, string descriptionShort, string descriptionLong, PointNature nature) :
            base(groupNumber, pointNumber, defaultVariation, defaultEventVariation, defaultEventClass, name, descriptionShort, descriptionLong, nature) { }

        /// <summary>
        /// Constructs a point that is a copy of the passed in point
        /// </summary>
        /// <param name="_existing"></param>
        public StringPoint(StringPoint _existing)
            : base(_existing) { }

        #region Public properties

        /// <summary>
        /// Returns a collection of all possible group and variation combinations for this object.
        /// </summary>
        /// <returns></returns>
        [XmlIgnore]
        public List<GroupAndVariation> AllMatchingGroupsAndVariations
        {
            get
            {
                // The result depends only on the group number, so every point of the same group
                // gets the same list.
                return GroupAndVariation.GetMatchingGroupsAndVariations(this.GroupNumber);
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Set the event mode.  For this point type, the event mode must always be NoFilter.
        /// </summary>
        /// <param name="value"></param>
        protected override void SetEventMode(PointEventModeType value)
        {
            // Setting the current value returns quietly, even though only NoFilter is accepted.
            if (value != _eventMode)
            {
                if (value == PointEventModeType.NoFilter)
                {
                    _eventMode = value;
                    NotifyPropertyChanged(Strings.PointClass_PropertyEventMode);
                }
                else
                {
                    // Any mode other than NoFilter throws, and the stored mode stays unchanged.
                    throw new ArgumentException(Strings.StringPoint_ExceptionSetInvalidEventMode + value.ToString());
                }
            }
        }
        #endregion
    }
}
