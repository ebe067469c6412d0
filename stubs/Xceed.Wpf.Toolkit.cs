// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit), which NuGet does not serve here: only the
// two controls the program uses, DateTimePicker and IntegerUpDown, as plain text boxes, and the
// XAML namespace http://schemas.xceed.com/wpf/xaml/toolkit that the program's XAML names them by.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A date and time typed as text in the current culture; Value is the text read as a DateTime,
    /// or null while the text is not one.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        public DateTime? Value
        {
            get
            {
                DateTime value;
                return DateTime.TryParse(Text, out value) ? value : null;
            }
            set { Text = value.HasValue ? value.Value.ToString() : string.Empty; }
        }
    }

    /// <summary>
    /// An integer typed as text, stepped by the Up and Down keys and kept within Minimum and Maximum.
    /// </summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public int Minimum { get; set; } = int.MinValue;

        public int Maximum { get; set; } = int.MaxValue;

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            IntegerUpDown upDown = (IntegerUpDown)d;
            int? value = (int?)baseValue;
            if (value.HasValue)
            {
                return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value.Value));
            }
            return baseValue;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntegerUpDown upDown = (IntegerUpDown)d;
            int? value = (int?)e.NewValue;
            int typed;
            // Text that already reads as the new value is left as it was typed.
            if (!(int.TryParse(upDown.Text, out typed) && typed == value))
            {
                upDown.Text = value.HasValue ? value.Value.ToString() : string.Empty;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int typed;
            if (Text.Length == 0)
            {
                Value = null;
            }
            else if (int.TryParse(Text, out typed))
            {
                Value = typed;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                long stepped = (long)(Value ?? 0) + (e.Key == Key.Up ? 1 : -1);
                Value = (int)Math.Max(Minimum, Math.Min(Maximum, stepped));
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
