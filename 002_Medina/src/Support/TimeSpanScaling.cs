using System;
using Medina;

namespace Support
{
    /// <summary>
    /// Defines how time values in Point RTU configuration should be interpreted
    /// </summary>
    class TimeSpanScaling : IPointScaling
    {
        #region IPointScaling Members
        public TimeSpan ToTimeSpan(long value)
        {
            // The constant is used as a ticks-per-unit multiplier. The product is a long, so a
            // large value can overflow without any error being raised.
            return new TimeSpan(ConstantResources.ReadInt32(10574) * value);
        }
        /// <summary>
        /// Every raw count is a time.
        /// </summary>
        public int LowerRawScaling { get { return int.MinValue; } }
        public int UpperRawScaling { get { return int.MaxValue; } }

        public string GetScaledValueString(long value)
        {
            return ToTimeSpan(value).ToString();
        }

        public string GetScaledValueString(double value)
        {
            // The cast truncates toward zero, so any fractional part is dropped before conversion.
            return ToTimeSpan((long)value).ToString();
        }

        public string GetScaledValueString(float value)
        {
            return ToTimeSpan((long)value).ToString();
        }
        #endregion
    }
}
