/*
 * Checks that the text of a value, with null treated as empty, has a length within MinimumLength
 * and MaximumLength. A value of -1 for either bound disables that check.
 */
using System.Globalization;
using System.Windows.Controls;


namespace Solmevex
{
    public class StringLengthRule : ValidationRule
    {
        private string _errorMessage;
        /// <summary>
        /// With -1, no length can be below the minimum.
        /// </summary>
        private int _minimumLength = -1;
        private int _maximumLength = -1;

        public StringLengthRule()
        { }

        public int MinimumLength
        { get { return _minimumLength; } set { _minimumLength = value; } }
        public int MaximumLength
        { get { return _maximumLength; } set { _maximumLength = value; } }
        public string ErrorMessage
        { get { return _errorMessage; } set { _errorMessage = value; } }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            object objString = value;

            if (value == null)
                objString = string.Empty;

            string s = objString.ToString();
            

            // With Min 2 and Max 5, "abcdef" has length 6 and fails. With Max -1, only the minimum
            // applies.
            if (s.Length < MinimumLength || (MaximumLength > -1 && s.Length > MaximumLength))
            {
                // ErrorMessage is joined without a separator, and a null message adds nothing.
                result = new ValidationResult(false, ErrorMessage + @"The string must be between" + @" " + MinimumLength + " and " + MaximumLength + " " +  "characters.");
            }
            return result;
        }
    }
}
