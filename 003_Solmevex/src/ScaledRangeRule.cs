/*
 * Accepts any non-empty text that parses as a float and applies no range. Empty text and parse
 * failures return the same message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;


namespace Solmevex
{
    public class ScaledRangeRule : ValidationRule
    {
        public ScaledRangeRule()
        { }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try {
                if ((((string)value).Length > 0)) {
                    float v;

                    if (float.TryParse((string)value, out v)) {
                        return ValidationResult.ValidResult;
                    }
                    return new ValidationResult(false, "Illegal characters or empty string");

                }

            } 
            catch (Exception e) {
                // Covers exceptions from the cast or the Length call, such as a null value, and
                // puts their message in front.
                return new ValidationResult(false, e.Message + "Illegal characters or empty string");
            }





            // Reached only for an empty string.
            return new ValidationResult(false, "Illegal characters or empty string");
        }
    }
}
