/*
 * Accepts a non-empty address whose local part has word characters, dots or hyphens, followed by
 * one domain label and at least one dot segment of two or more word characters.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Solmevex
{
    public class EmailAddressRule : ValidationRule
    {
        public EmailAddressRule()
        {

        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string emailAdd = (string)value;

            if ((emailAdd.Length > 0) && (Regex.IsMatch(emailAdd, @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$")))
            {
                return new ValidationResult(true, null);

            }
            else
            {
                return new ValidationResult(false, "Test expects email address\r\nto be formed like\r\nthis: \'somename@somewhere.com\'");

            }
        }

    }
}
