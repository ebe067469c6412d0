/*
 * Checks that text parses as a TimeSpan within the inclusive Min to Max range, both TimeSpan.Zero
 * by default. A null value passes unchecked.
 */
using System;
using System.Globalization;
using System.Windows.Controls;


namespace Solmevex
{
    public class TimeRangeRule : ValidationRule
    {
        public TimeRangeRule()
        {
        }

        private TimeSpan _min;

        public TimeSpan Min
        {
            get { return _min; }
            set { _min = value; }
        }

        private TimeSpan _max;

        public TimeSpan Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {
            if (value != null)
            {

                TimeSpan coercedValue;
                // A bare number such as "5" parses as five days, so with Max 01:00:00 it fails the
                // range check.
                if (TimeSpan.TryParse(value.ToString(), out coercedValue)) {

                } else {
                    return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                }

                TimeSpan v = coercedValue;

                if ((v < Min) || (v > Max))
                {
                    return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                }
            }


            return new ValidationResult(true, null);
        }

    }
}
