/*
 * Accepts any string of length one or more, including one made only of spaces.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Solmevex
{
    public class MandatoryStringRule : ValidationRule
    {
        public MandatoryStringRule()
        { }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (((string)value).Length > 0)
            {
                return new ValidationResult(true, null);

            }
            else
            {
                return new ValidationResult(false, "Test expects a text string");

            }


        }

    }
}
