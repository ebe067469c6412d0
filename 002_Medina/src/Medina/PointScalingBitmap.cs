/*
 * Turns a bit-masked raw value into a comma-separated list of labels, one for each set bit that
 * has a registered tag. AddEntry registers tags and accepts only distinct positive powers of two.
 * A value with no tagged bits set yields NoBitsValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Medina
{
    /** 
     * Scale bit masked value to a string
     * @date 2007-09-07
     */
    public class PointScalingBitmap : IPointScaling
    {
        /// <summary>
        /// This is the starting mask for the lowest bit; the scan shifts it left one place on each
        /// pass.
        /// </summary>
        private const long MASK = 0X00000001;
        private Dictionary<long, string> _bittags;
        private String _noBitsValue;

        public string NoBitsValue
        {
            get { return _noBitsValue; }
            // Null is stored as an empty string, so the fallback text for a value with no tagged
            // bits is never null.
            set { if (value == null) _noBitsValue = ""; else _noBitsValue = value; }
        }

        public PointScalingBitmap()
        {
            _bittags = new Dictionary<long, string>();
            _noBitsValue = "";
        }

        public void AddEntry(long key, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // A duplicate key is rejected with its own message before the power-of-two check.
            if (_bittags.ContainsKey(key))
                throw new ArgumentException("Bitmap key already present", "key");
            if (PowerOfTwo(key))
                _bittags.Add(key, value);
            else
                throw new ArgumentException("Bitmap key must be a power of two : " + key, "key");
        }

        /// <summary>
        /// Counts the set bits and accepts only a count of one. For example, 8 (binary 1000)
        /// passes, while 6 (binary 110) has two bits and fails.
        /// </summary>
        private bool PowerOfTwo(long suspect)
        {
            long count = 0;
            // Rejecting zero and negative values also keeps the loop finite, since >> on a
            // negative long keeps the sign bit and never reaches zero.
            if (suspect <= 0)
                return false;
            while (suspect != 0)
            {
                count += (suspect & 1);
                suspect >>= 1;
            }
            if (count != 1)
                return false;
            return true;
        }

        /// <summary>
        /// From no bit to every tagged bit set.
        /// </summary>
        public int LowerRawScaling { get { return 0; } }
        /// <summary>
        /// Because the keys are distinct single bits, their sum equals all tagged bits set
        /// together; for example, keys 1 and 4 give 5.
        /// </summary>
        public int UpperRawScaling { get { return (int)_bittags.Keys.Sum(); } }

        /// <summary>
        /// Scale signalled point value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Bitmask value as string</returns>
        public string GetScaledValueString(long value)
        {
            StringBuilder sb = new StringBuilder();
            long mask = MASK;
            // After 64 shifts the mask passes the sign bit and becomes zero, which ends the loop.
            // Each bit is either zero or the mask, and zero can never be a key, so clear bits and
            // untagged bits add nothing.
            while (mask != 0)
            {
                long bit = (value & mask);
                if (_bittags.ContainsKey(bit))
                {
                    // Labels come out in ascending bit order. With tags 1 = A and 4 = C, value 5
                    // gives "A,C", and value 2 gives NoBitsValue.
                    if (sb.Length != 0)
                        sb.Append(",");
                    sb.Append(_bittags[bit]);
                }
                mask = mask << 1;
            }
            if (sb.Length == 0)
                sb.Append(_noBitsValue);
            return sb.ToString();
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
