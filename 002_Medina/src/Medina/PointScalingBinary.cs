/*
 * Maps a raw binary value to one of two strings supplied at construction: zero gives the first
 * string, and any other value gives the second.
 */
using System;

namespace Medina
{
    /** 
     * Scale binary point to a string
     * @date 2007-09-07
     */
    public class PointScalingBinary : IPointScaling
    {
        private string _zeroValue;
        private string _oneValue;

        public PointScalingBinary(string zeroValue, string oneValue)
        {
            // Both labels are required, and the fields are set only here, so
            // GetScaledValueString(long) never returns null.
            if (zeroValue == null)
                throw new ArgumentNullException("zeroValue","Scaling lookup must have a zeroValue");
            if (oneValue == null)
                throw new ArgumentNullException("oneValue", "Scaling lookup must have a oneValue");
            _zeroValue = zeroValue;
            _oneValue = oneValue;
        }
        
        /// <summary>
        /// A binary value is 0 or 1.
        /// </summary>
        public int LowerRawScaling { get { return 0; } }
        public int UpperRawScaling { get { return 1; } }

        /// <summary>
        /// Scale signalled point value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetScaledValueString(long value)
        {
            // Only an exact zero maps to the zero label; 1, 2 and -1 all return the one label.
            if(value==0)
                return _zeroValue;
            return _oneValue;
        }
        public string GetScaledValueString(double value)
        {
            return "";
        }

        public string GetScaledValueString(float value)
        {
            return "";
        }
    }
}
