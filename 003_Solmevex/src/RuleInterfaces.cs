/*
 * Validates text typed into WPF bindings. Each rule accepts only a non-empty string that parses as
 * a whole number within the inclusive range Min to Max, and otherwise returns a failure with a
 * message for display. The signed rule uses long and its messages quote Max as a power in mW,
 * while the unsigned rule uses ulong and quotes the whole range.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Solmevex
{
    public class NumericRangeRule : ValidationRule //allows the definition of valid input ranges in XAML
    {
        /// <summary>
        /// Both bounds default to 0, so until Min and Max are set, the only input that passes is 0.
        /// </summary>
        private long _min, _max;
        public NumericRangeRule() { }
        public long Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public long Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            var validInput = 0L;
            // The cast is inside the try, so a null or non-string value throws there and the
            // exception's message becomes the failure text instead of escaping.
            try
            {
                // Empty text is caught before parsing so it gets its own message instead of a
                // FormatException's.
                if (((string)value).Length > 0)
                    validInput = long.Parse((string)value);
                else return new ValidationResult(false, "you must enter something, Max Power = " + Max + "mW.");
            }
            catch (Exception e)
            {
                return new ValidationResult(false, e.Message + ", Max Power \u2264 " + Max + "mW.");
            }
            // Both ends are inclusive: with Min 1 and Max 500, an input of 500 passes and 501
            // fails.
            if ((validInput < Min) || (validInput > Max))
            {
                return new ValidationResult(false, "value must be between " + Min + " and " + Max + ", Max Power = " + Max + "mW.");
            }
            return new ValidationResult(true, null);
        }
    }
    public class NumericRangeRuleUnsigned : ValidationRule
    {
        private ulong _min, _max;
        public NumericRangeRuleUnsigned() { }
        public ulong Min
        {
            get { return _min; }
            set { _min = value; }
        }
        public ulong Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            ulong validInput = 0;
            try
            {
                if (((string)value).Length > 0)
                    validInput = ulong.Parse((string)value);
                else return new ValidationResult(false, "you must enter something, between " + Min + " and " + Max + ".");
            }
            catch (Exception e)
            {
                // A leading minus on a nonzero number makes ulong.Parse throw, so negative input
                // fails here rather than at the range check.
                return new ValidationResult(false, e.Message + ", must be between " + Min + " and " + Max + ".");
            }
            if ((validInput < Min) || (validInput > Max))
            {
                return new ValidationResult(false, "value must be between " + Min + " and " + Max + ".");
            }
            return new ValidationResult(true, null); // it's OK!
        }
    }
}
