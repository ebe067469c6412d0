using System;
using System.Globalization;
using System.Windows.Data;

namespace Solmevex
{
    /// <summary>
    /// Binds a radio button to one value of an enum property: the button is checked while the
    /// property holds the value named by ConverterParameter, and checking it sets that value.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(Enum.Parse(value.GetType(), (string)parameter));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking a button sets nothing; the button that is checked sets its own value.
            return (bool)value ? Enum.Parse(targetType, (string)parameter) : Binding.DoNothing;
        }
    }
}
