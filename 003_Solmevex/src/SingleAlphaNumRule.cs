/*
 * Accepts exactly one character that is a letter or a digit, excluding underscore.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Solmevex
{
    public class SingleAlphaNumRule : ValidationRule
    {
        public SingleAlphaNumRule()
        { }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (((string)value).Length == 1)
            {
                // [^\W_] is a word character other than underscore, and \w covers Unicode letters,
                // so "é" passes as well as A–Z and 0–9.
                if (Regex.IsMatch((string)value, @"^[^\W_]$"))
                {
                    return new ValidationResult(true, null);
                }

            }
            return new ValidationResult(false, "Test expects a single character from A-Z or 0-9");


        }

    }
}
