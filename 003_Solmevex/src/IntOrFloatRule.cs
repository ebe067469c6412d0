/*
 * Checks that text is a whole or decimal number within the inclusive Min to Max range. A "." sends
 * the text through float parsing and range checks. Anything else goes through long parsing, where
 * any failure returns the range message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;


namespace Solmevex
{
    public class IntOrFloatRule : ValidationRule
    {
        public IntOrFloatRule()
        {
        }

        private long _min;

        public long Min {
            get { return _min; }
            set { _min = value; }

        }

        private long _max;

        public long Max {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Min and Max default to 0 and apply to whole and decimal numbers alike. With Max 100,
        /// "150" and "150.5" both fail.
        /// </summary>
        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {


            long v = -1;
            if (((string)value).Length == 0) {
                return new ValidationResult(false, "Invalid characters");
            }

            // Only a dot picks the float path, so "1e3" goes to long.Parse, throws, and fails with
            // the range message.
            if (value.ToString().Contains(".")) {
                float f;
                if (float.TryParse((string)value, out f)) {
                    // The long bounds are converted to float for this comparison.
                    if ((f < Min) || (f > Max)) {
                        return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                    }
                    return new ValidationResult(true, null);
                }
                else
                    return new ValidationResult(false, "Illegal characters or empty string");
            }
            else {
                try {
                    v = long.Parse((string)value);
                    // With Min 0 and Max 100, "-3" gives v = -3, below Min, and fails; "100"
                    // passes because both bounds are inclusive.
                    if ((v < Min) || (v > Max)) {
                        return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                    }
                    
                }
                catch {

                    return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                }
            }

            return new ValidationResult(true, null);
        }

    }
}
