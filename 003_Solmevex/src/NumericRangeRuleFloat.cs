/*
 * Checks that text parses as a float within the inclusive Min to Max range; both bounds default to
 * 0.
 */
using System;
using System.Globalization;
using System.Windows.Controls;


namespace Solmevex
{
    public class NumericRangeRuleFloat : ValidationRule
    {

        private float _min;

        public NumericRangeRuleFloat()
        {
            

        }

        public float Min
        {
            get { return _min; }
            set { _min = value; }

        }

        private float _max;

        public float Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {


            float v = -1;

            try {
                if ((((string)value).Length > 0)) {
                    // float.Parse uses the current culture and throws on bad text, which the catch
                    // below turns into a failure.
                    v = float.Parse((string)value);

                }
                else {
                    return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
                }

            } 
            catch (Exception e) {
                // The parser's own message comes before the range hint.
                return new ValidationResult(false, e.Message + @" " + "\r\nTest expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
            }

            // With Min 0 and Max 10, "10" passes and "10.5" fails.
            if ((v < Min) || (v > Max)) {

                return new ValidationResult(false, "Test expects value\r\nbe between" + @" " + Min + " and " + Max + ".");
            }


            return new ValidationResult(true, null);
        }

    }
}
