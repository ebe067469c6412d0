/*
 * Keeps the set of trend streams known for a unit and holds their sampled values. A trend is
 * matched by point, statistic type and interval. TrendLists either replaces the whole set from a
 * full listing delivered in batches (AddList), updates the availability of one trend (AddInfo), or
 * looks one up (FindTrend). TrendData collects time-stamped TrendDataEntry values in strictly
 * rising time order and marks them acknowledged up to a given time. TrendStatistic converts
 * between statistic types and their upper-case names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Medina
{
    public class TrendLists
    {
        public const byte MAX_TREND_STREAMS_LISTED = 16;

        private List<Trend> availableTrendLists;
        private List<Trend> newTrendList;

        public TrendLists()
        {
            availableTrendLists = new List<Trend>();
        }

        /// <summary>
        /// Each given trend is copied through Trend's copy constructor before it is stored.
        /// </summary>
        public TrendLists(Trend[] trendListArray)
        {
            availableTrendLists = new List<Trend>();
            foreach (Trend trend in trendListArray)
            {
                Trend newTrend = new Trend(trend);
                availableTrendLists.Add(newTrend);
            }
        }

        public Trend[] TrendListArray { get { return availableTrendLists.ToArray(); } }

        /// <summary>
        /// Batches pile up in newTrendList until a call with last set to true. Only then is the
        /// stored set reconciled against everything received since the previous reconcile. A call
        /// with last false changes nothing visible.
        /// </summary>
        public void AddList(Trend[] trendListArray, bool last)
        {
            if (newTrendList == null)
            {
                newTrendList = new List<Trend>();
            }

            newTrendList.AddRange(trendListArray);

            if (last)
            {
                // Step one: drop each stored trend that has no match in the new listing. A match
                // means the same point type, point number, statistic type and interval.
                List<int> indicesToRemoveNew = new List<int>();


                foreach (Trend tl in availableTrendLists)
                {

                    bool found = false;
                    foreach (Trend newTl in newTrendList)
                    {
                        if (tl.PointType == newTl.PointType)
                        {
                            if (tl.Point.Number == newTl.Point.Number)
                            {
                                if (tl.Type == newTl.Type)
                                {
                                    if (tl.Interval == newTl.Interval)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        indicesToRemoveNew.Add(availableTrendLists.IndexOf(tl));
                    }
                }

                // Indices were collected in list order. Removing from the highest index down keeps
                // the indices still to be removed pointing at the right entries.
                indicesToRemoveNew.Reverse();
                foreach (int i in indicesToRemoveNew)
                {
                    availableTrendLists.RemoveAt(i);
                }


                List<int> indicesToAdd = new List<int>();

                // Step two: append each new trend that has no match among those kept. A trend
                // already present keeps its existing object, so any dates and counts it holds
                // survive the listing.
                foreach (Trend tlNew in newTrendList)
                {
                    bool found = false;
                    foreach (Trend tl in availableTrendLists)
                    {
                        if (tlNew.PointType == tl.PointType)
                        {
                            if (tlNew.Point.Number == tl.Point.Number)
                            {
                                if (tlNew.Type == tl.Type)
                                {
                                    if (tlNew.Interval == tl.Interval)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (!found)
                    {
                        indicesToAdd.Add(newTrendList.IndexOf(tlNew));
                    }
                }

                foreach (int i in indicesToAdd)
                {
                    availableTrendLists.Add(newTrendList[i]);
                }

                // Clearing the buffer makes the next AddList call start a fresh listing.
                newTrendList = null;
            }
        }

        /// <summary>
        /// Matching uses TrendListComparer, which compares Point by == together with type and
        /// interval, but not PointType or Point.Number as AddList and FindTrend do. If a match is
        /// found, only its first and last times and its available count are overwritten. Otherwise
        /// the given trend object itself is appended.
        /// </summary>
        public void AddInfo(Trend tl)
        {
            TrendListComparer tlComparer = new TrendListComparer();

            if (availableTrendLists.Contains(tl, tlComparer))
            {
                foreach (Trend trendList in availableTrendLists)
                {
                    if (trendList.Point == tl.Point)
                    {
                        if (trendList.Type == tl.Type)
                        {
                            if (trendList.Interval == tl.Interval)
                            {
                                int index = availableTrendLists.IndexOf(trendList);
                                availableTrendLists[index].DateTimeFirst = tl.DateTimeFirst;
                                availableTrendLists[index].DateTimeLast = tl.DateTimeLast;
                                availableTrendLists[index].NumberAvailable = tl.NumberAvailable;
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                availableTrendLists.Add(tl);
            }
        }

        /// <summary>
        /// Returns the first stored trend matching the identifier's point type, point number,
        /// statistic type and time base. When nothing matches it returns false and leaves trend
        /// unchanged.
        /// </summary>
        public bool FindTrend(TrendIdentifier tid, ref Trend trend)
        {
            bool found = false;

            foreach (Trend trendList in availableTrendLists)
            {
                if (trendList.PointType == tid.PointType)
                {
                    if (trendList.Point.Number == tid.PointNumber)
                    {
                        if (trendList.Type == tid.StatType)
                        {
                            if (trendList.Interval == tid.TimeBase)
                            {
                                trend = trendList;
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }

            return found;
        }
    }

    public class TrendListComparer : IEqualityComparer<Trend>
    {
        public TrendListComparer() { }

        #region IEqualityComparer<Trend> Members

        /// <summary>
        /// Equal only when Point (compared by ==), Type and Interval all agree.
        /// </summary>
        public bool Equals(Trend tl1, Trend tl2)
        {
            if (tl1.Point == tl2.Point)
            {
                if (tl1.Type == tl2.Type)
                {
                    if (tl1.Interval == tl2.Interval)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The hash is the trend's own hash code, not one built from the fields that Equals
        /// compares.
        /// </summary>
        public int GetHashCode(Trend tl)
        {
            return tl.GetHashCode();
        }

        #endregion
    }
    
    /// <summary>
    /// One trend sample with its time and value, plus a display string that can include scaling. It
    /// stays Pending, and so reported as still on the unit, until Acknowledged is called.
    /// </summary>
    public class TrendDataEntry<T>
    {
        private DateTime time;
        private T value;
        private string scaledValueString; // includes scale factors
        private AcknowledgeState dataEntryStatus;

        public TrendDataEntry(DateTime time, T val)
        {
            this.time = time;
            this.value = val;
            dataEntryStatus = AcknowledgeState.Pending;
            // Without an explicit scaled string, the raw value's text is used.
            scaledValueString = val.ToString();
        }

        public TrendDataEntry(DateTime time, T val, string scaledValueString)
        {
            this.time = time;
            this.value = val;
            dataEntryStatus = AcknowledgeState.Pending;
            this.scaledValueString = scaledValueString;
        }

        /// <summary>
        /// Copies all four fields, including the acknowledge state.
        /// </summary>
        public TrendDataEntry(TrendDataEntry<T> _existing)
        {
            this.time = _existing.time;
            this.value = _existing.value;
            this.dataEntryStatus = _existing.dataEntryStatus;
            this.scaledValueString = _existing.scaledValueString;
        }

        public void Acknowledged()
        {
            dataEntryStatus = AcknowledgeState.Acknowledged2;
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string TimeString
        {
            get { return time.ToString(Constants.DATETIME_MICROSECONDS_FORMAT); }
        }

        public string ValueString
        {
            get { return value.ToString(); }
        }

        public bool OnUnit
        {
            get { return dataEntryStatus == AcknowledgeState.Pending; }
        }

        public string ScaledValueString
        {
            get { return scaledValueString; }
            set { scaledValueString = value; }
        }

        private enum AcknowledgeState
        {
            Pending = 0,
            Acknowledged2 = 1
        }
    }
    
    public class TrendData<T>
    {
        private List<TrendDataEntry<T>> data;
        private DateTime lastEntry;

        /// <summary>
        /// lastEntry starts at the tick count in Constants.DEFAULT_DATETIME, so the first sample
        /// must be later than that to be accepted.
        /// </summary>
        public TrendData()
        {
            data = new List<TrendDataEntry<T>>();
            lastEntry = new DateTime(Constants.DEFAULT_DATETIME);
        }

        /// <summary>
        /// Each entry is rebuilt through its copy constructor, so acknowledging entries in the copy
        /// leaves the original's entries untouched.
        /// </summary>
        public TrendData(TrendData<T> _existing)
        {
            data = new List<TrendDataEntry<T>>();
            foreach (TrendDataEntry<T> e in _existing.data)
            {
                TrendDataEntry<T> tde = new TrendDataEntry<T>(e);
                data.Add(tde);
            }
            lastEntry = _existing.lastEntry;
        }

        public TrendDataEntry<T>[] TrendDataArray { get { return data.ToArray(); } }
        public DateTime LastEntry { get { return lastEntry; } }
        public int Count { get { return data.Count; } }
        
        /// <summary>
        /// A sample is kept only if it is strictly later than the last one accepted. Equal or
        /// earlier times are dropped silently, which keeps the list in rising time order.
        /// </summary>
        public void Add(TrendDataEntry<T> data)
        {
            if (data.Time.CompareTo(lastEntry) > 0)
            {
                this.data.Add(data);
                lastEntry = data.Time;
            }
        }

        /// <summary>
        /// Walks from the oldest entry, acknowledging every entry at or before time, and stops at
        /// the first later one. This relies on the order Add keeps. For samples at 10:00, 10:01 and
        /// 10:02, Acknowledge(10:01) marks the first two.
        /// </summary>
        public void Acknowledge(DateTime time)
        {
            foreach (TrendDataEntry<T> tde in data)
            {
                if (tde.Time.CompareTo(time) > 0)
                {
                    break;
                }
                else
                {
                    tde.Acknowledged();
                }
            }
        }
    }
    
    public class TrendStatistic
    {
        private string name;
        private TrendStatisticType statType;

        public TrendStatistic(TrendStatisticType type)
        {
            statType = type;
            // Any type without a case here gets the name "NO_TYPE".
            switch (type)
            {
                case TrendStatisticType.Maximum:
                    name = "MAXIMUM";
                    break;
                case TrendStatisticType.Minimum:
                    name = "MINIMUM";
                    break;
                case TrendStatisticType.Average:
                    name = "AVERAGE";
                    break;
                case TrendStatisticType.Sample:
                    name = "SAMPLE";
                    break;
                default:
                    name = "NO_TYPE";
                    break;
            }
        }

        public string Name { get { return name; } }
        public TrendStatisticType Type { get { return statType; } }

        /// <summary>
        /// Only "MINIMUM", "MAXIMUM" and "AVERAGE" map to their own types. Every other string,
        /// including "SAMPLE" and "NO_TYPE", gives Sample, so NoType is never returned.
        /// </summary>
        public static TrendStatisticType ConvertTrendStatisticType(string name)
        {
            TrendStatisticType newType = TrendStatisticType.NoType;

            switch (name)
            {
                case "MINIMUM":
                    newType = TrendStatisticType.Minimum;
                    break;
                case "MAXIMUM":
                    newType = TrendStatisticType.Maximum;
                    break;
                case "AVERAGE":
                    newType = TrendStatisticType.Average;
                    break;
                default:
                    newType = TrendStatisticType.Sample;
                    break;
            }

            return newType;
        }
    }
}
