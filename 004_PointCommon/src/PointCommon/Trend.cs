/*
 * Holds a point's trend settings: whether trending is on, its period, alignment time, trend event
 * class and a default variation. Each setter stores and notifies only when the value differs.
 * Point subscribes to this event, re-raises each change under its own CurrentTrend name, and in
 * its constructor overwrites the default variation with the point's default event variation.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml;
using log4net;
using System.Reflection;

namespace PointCommon
{
    /// <summary>
    /// This class holds data associated with the trend point
    /// </summary>
    
    public class Trend : INotifyPropertyChanged
    {
        //Log object
        private static readonly ILog mLog = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //Member variables
        private bool _enabled;
        private TimeSpan _period;
        private DateTime _alignment;
        private TrendEventClassType _eventClass;
        /// <summary>
        /// Protected, unlike the other fields, so a subclass can set it without raising a
        /// notification.
        /// </summary>
        protected int _defaultTrendVariation;

        //Constructor
        public Trend()
        {
            // A new trend is disabled, hourly and in event class One.
            _enabled = false;
            _period = new TimeSpan(0, 1, 0, 0);          //Every hour
            // Alignment is the start of the current UTC hour, so 14:37:12 UTC becomes 14:00:00 on
            // the same date. The constructor used gives a DateTime of unspecified Kind, even
            // though its parts come from UTC.
            DateTime now = DateTime.UtcNow;
            _alignment = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
            _eventClass = TrendEventClassType.One;
            // 2 is only a starting value; Point replaces it right after construction.
            _defaultTrendVariation = 2;
        }

        #region "Implement INotifyPropertyChanged"

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region "Properties"
        
        [XmlAttribute]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    NotifyPropertyChanged(Strings.TrendClass_PropertyEnabled);
                }
            }
        }

        [XmlAttribute]
        public TimeSpan Period
        {
            get
            {
                return _period;
            }
            set
            {
                // TimeSpan compares by ticks, so replacing a 1-hour period with 60 minutes raises
                // nothing.
                if (value != _period)
                {
                    _period = value;
                    NotifyPropertyChanged(Strings.TrendClass_PropertyPeriod);
                }
            }
        }

        [XmlAttribute]
        public DateTime Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                // DateTime comparison looks only at ticks, not Kind, so the same clock time marked
                // UTC or Local counts as unchanged.
                if (value != _alignment)
                {
                    _alignment = value;
                    NotifyPropertyChanged(Strings.TrendClass_PropertyAlignment);
                }
            }
        }

        [XmlAttribute]
        public TrendEventClassType EventClass
        {
            get
            {
                return _eventClass;
            }
            set
            {
                if (value != _eventClass)
                {
                    _eventClass = value;
                    NotifyPropertyChanged(Strings.TrendClass_PropertyEventClass);
                }
            }
        }

        [XmlAttribute]
        public int DefaultTrendVariation
        {
            get
            {
                return _defaultTrendVariation;
            }
            set
            {
                if (value != _defaultTrendVariation)
                {
                    _defaultTrendVariation = value;
                    NotifyPropertyChanged(Strings.TrendClass_PropertyDefaultTrendVariation);
                }
            }
        }
        #endregion

        #region "Protected member methods"
        /// <summary>
        /// Called to notify all the subscribers that the property has been changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged(String propertyName = "")
        {
            // With no subscribers no event is raised. An empty name follows the convention that
            // all properties changed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
