using System;

namespace Support
{
    /// <summary>
    /// Converts a count of milliseconds into a DateTime counted from the start date chosen by the
    /// epoch kind.
    /// </summary>
    internal class EpochScaling : Medina.IPointScaling
    {
        public enum EpochKind
        {
            Primary = 0,
            Secondary = 1,
            Unix = 2,
        }

        // The scaled time is the chosen start date plus the value taken as a number of milliseconds.
        DateTime baseDT_mfr = new DateTime(2000, 01, 01, 0, 0, 0, 0);
        /// <summary>
        /// Both start dates are currently equal, so Primary and Secondary give the same result
        /// until one is changed.
        /// </summary>
        DateTime basePUT = new DateTime(2000, 01, 01, 0, 0, 0, 0);
        // Start date of the Unix kind
        DateTime baseUnix = new DateTime(1970, 01, 01, 0, 0, 0, 0);

        EpochKind _type;

        public EpochScaling(EpochKind TimeIEDconvention)
        {
            _type = TimeIEDconvention;
        }

        public EpochKind Epoch
        {
            get { return _type; }
        }

        // Returns the start date moved on by the given number of milliseconds (positive or negative)

        public DateTime GetScaledTime(long cvDynamic)
        {
            // The value is taken as signed milliseconds; a value so large that its ticks or the
            // resulting date leave the DateTime range will overflow or throw.
            TimeSpan offset = new TimeSpan(TimeSpan.TicksPerMillisecond * cvDynamic);

            if (EpochKind.Unix == _type)
            {
                return baseUnix + offset;
            }
            if (EpochKind.Secondary == _type)
            {
                return baseDT_mfr + offset;
            }
            else
            {
                return basePUT + offset;
            }
        }


        public DateTime GetScaledTime(double cvDynamic)
        {
            // The cast drops any fraction of a millisecond, truncating toward zero, so 1.9 gives 1
            // ms and -1.9 gives -1 ms.
            TimeSpan offset = new TimeSpan(TimeSpan.TicksPerMillisecond * (long)cvDynamic);

            if (EpochKind.Unix == _type)
            {
                return baseUnix + offset;
            }
            if (EpochKind.Secondary == _type)
            {
                return baseDT_mfr + offset;
            }
            else
            {
                return basePUT + offset;
            }
        }

        /// <summary>
        /// Every raw count is a time.
        /// </summary>
        public int LowerRawScaling { get { return int.MinValue; } }
        public int UpperRawScaling { get { return int.MaxValue; } }

        public string GetScaledValueString(long value)
        {
            return GetScaledTime(value).ToString();
        }

        public string GetScaledValueString(double value)
        {
            return GetScaledTime(value).ToString();
        }

        public string GetScaledValueString(float value)
        {
            return GetScaledTime((double)value).ToString();
        }
    }
}
