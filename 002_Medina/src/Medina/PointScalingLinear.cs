/*
 * Maps raw integer counts to engineering values along a straight line through two calibration
 * points, and maps them back again. SetScale turns the two points into a multiplier and an offset,
 * which GetScaledValue, GetRawValue and the string methods all read. While Enabled is false, every
 * conversion passes the value through unchanged. The default constructor leaves the multiplier and
 * offset at zero, so SetScale must run before Enabled is set to true, or every scaled value comes
 * out as zero.
 */
using System;
using System.Text;

namespace Medina
{
    public class PointScalingLinear : IPointScaling
    {
        private bool _enabled;
        private long _rawMin;
        private long _rawMax;
        private double _engMin;
        private double _engMax;

        /// <summary>
        /// Slope and intercept of y = mx + b, set only by SetScale.
        /// </summary>
        private double _multiplier;
        private double _offset;

        private string _units;

        public PointScalingLinear()
        {
            _enabled = false;
            _rawMin = 0;
            _rawMax = 4095;
            _engMin = 0;
            _engMax = 50;
            _units = "";
        }

        /// <summary>
        /// Unlike the default constructor, this one goes through SetScale, so reversed or equal raw
        /// bounds throw here.
        /// </summary>
        public PointScalingLinear(bool enabled, long raw1, long raw2, double engineering1, double engineering2, string units)
        {
            _enabled = enabled;
            SetScale(raw1, raw2, engineering1, engineering2);

            _units = units;
        }

        public double Multiplier
        {
            get { return _multiplier; }
        }

        public double Offset
        {
            get { return _offset; }
        }

        public long RawMin
        {
            get { return _rawMin; }
        }

        public long RawMax
        {
            get { return _rawMax; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public string Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public void SetScale(long raw1, long raw2, double engineering1, double engineering2)
        {
            // Equal bounds are rejected as well as reversed ones, which keeps the divisor in the
            // multiplier above zero.
            if (raw2 <= raw1)
            {
                throw new ArgumentException("PointScalingLinear Error", "Raw units reversed; RawMax must be > RawMin; try calling the other overload");
            }

            _rawMin = raw1;
            _rawMax = raw2;
            _engMin = engineering1;
            _engMax = engineering2;

            // Convert to y = mx + b

            _multiplier = (_engMax - _engMin) / (_rawMax - _rawMin);
            // With raw 1000..5000 mapped to 0..100, the multiplier is 100 / 4000 = 0.025 and the
            // offset is 0 - 0.025 * 1000 = -25, so raw 3000 scales to 50.
            _offset = _engMin - _multiplier * _rawMin;
        }

        public double GetScaledValue(long value)
        {
            // With scaling disabled, the raw count itself is returned, widened to double.
            if (!_enabled)
            {
                return value;
            }

            return _multiplier * value + _offset;
        }

        public double GetScaledValue(double value)
        {
            if (!_enabled)
            {
                return value;
            }

            return _multiplier * value + _offset;
        }

        public double GetScaledValue(float value)
        {
            if (!_enabled)
            {
                return value;
            }

            return _multiplier * value + _offset;
        }

        /// <summary>
        /// Inverts the line as (value - offset) / multiplier, so 50 on the 1000..5000 to 0..100
        /// scale gives 3000. Convert.ToInt64 rounds to the nearest whole number, with ties going to
        /// even, and throws OverflowException when the result falls outside the long range.
        /// </summary>
        public long GetRawValue(double value)
        {
            if (!_enabled)
            {
                return Convert.ToInt64(value);
            }

            // A flat scale, with equal engineering bounds, has no inverse, so the offset, which
            // then equals the engineering minimum, is returned for any input.
            if (_multiplier == 0.0)
            {
                return Convert.ToInt64(_offset);
            }

            return Convert.ToInt64((value - _offset) / _multiplier);
        }

        /// <summary>
        /// The raw range set by SetScale.
        /// </summary>
        public int LowerRawScaling { get { return (int)_rawMin; } }
        public int UpperRawScaling { get { return (int)_rawMax; } }

        public string GetScaledValueString(long value)
        {
            StringBuilder o = new StringBuilder();

            // Append(double) formats the number with the current culture; when scaling is
            // disabled, this writes the raw number.
            o.Append(GetScaledValue(value));

            // Units are added after a single space only when they are present, so 12.5 with units
            // "psi" gives "12.5 psi", and with empty or null units it gives just "12.5".
            if (_units != null)
            {
                if (_units.Length > 0)
                {
                    o.Append(' ');
                    o.Append(_units);
                }
            }

            return o.ToString();
        }

        public string GetScaledValueString(double value)
        {
            StringBuilder o = new StringBuilder();

            o.Append(GetScaledValue(value));

            if (_units != null)
            {
                if (_units.Length > 0)
                {
                    o.Append(' ');
                    o.Append(_units);
                }
            }

            return o.ToString();
        }

        public string GetScaledValueString(float value)
        {
            StringBuilder o = new StringBuilder();

            o.Append(GetScaledValue(value));

            if (_units != null)
            {
                if (_units.Length > 0)
                {
                    o.Append(' ');
                    o.Append(_units);
                }
            }

            return o.ToString();
        }

        public override string ToString()
        {
            StringBuilder o = new StringBuilder("Scaling: ");

            if (_enabled)
            {
                o.Append("enabled");
            }
            else
            {
                o.Append("disabled");
            }

            // Each raw bound is printed next to its engineering bound, so the default
            // constructor's values read "range: 0 to 0, thus 4095 to 50".
            o.Append(", range: " + _rawMin.ToString() + " to " + _engMin.ToString() + ", thus ");
            o.Append(_rawMax.ToString() + " to " + _engMax.ToString());

            if (_units == null || _units.Length == 0)
            {
                o.Append(", no units");
            }
            else
            {
                o.Append(", units: " + _units + "");
            }

            return o.ToString();
        }
    }
}
