using System.ComponentModel;

namespace PointCommon
{
    /// <summary>
    /// A point group (for example group 30, analogue input) with the defaults that its points
    /// take: static and event variation, event class and the event limits.
    /// </summary>
    public class Group : INotifyPropertyChanged
    {
        private int defaultVariation;
        private int defaultEventVariation;
        private EventClassType defaultEventClass;
        private int maxEvents;
        private bool inIntegrityPoll;

        public event PropertyChangedEventHandler PropertyChanged;

        public Group(int number, string description)
        {
            Number = number;
            Description = description;
        }

        public int Number { get; private set; }

        public string Description { get; private set; }

        public int DefaultVariation
        {
            get { return defaultVariation; }
            set { defaultVariation = value; NotifyPropertyChanged("DefaultVariation"); }
        }

        public int DefaultEventVariation
        {
            get { return defaultEventVariation; }
            set { defaultEventVariation = value; NotifyPropertyChanged("DefaultEventVariation"); }
        }

        public EventClassType DefaultEventClass
        {
            get { return defaultEventClass; }
            set { defaultEventClass = value; NotifyPropertyChanged("DefaultEventClass"); }
        }

        public int MaxEvents
        {
            get { return maxEvents; }
            set { maxEvents = value; NotifyPropertyChanged("MaxEvents"); }
        }

        public bool InIntegrityPoll
        {
            get { return inIntegrityPoll; }
            set { inIntegrityPoll = value; NotifyPropertyChanged("InIntegrityPoll"); }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
