/*
 * Accepts every value, whatever it holds.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Solmevex
{
    public class NewRule : ValidationRule
    {
        public NewRule()
        { }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }

    }
}
