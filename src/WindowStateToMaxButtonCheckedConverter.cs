using System;
using System.Windows;
using System.Windows.Data;

namespace Quabetro.Visualization
{
    /// <summary>
    /// Helps in convert the value of the window state to IsChecked property of the Maximized button in the title bar.
    /// </summary>
    public sealed class WindowStateToMaxButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isChecked = false;
            // The value must be a boxed WindowState. Null or another type throws here.
            WindowState state = (WindowState)value;
            // Normal and Minimized both leave the button unchecked.
            if (state == WindowState.Maximized)
            {
                isChecked = true;
            }
            return isChecked;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, so binding back throws.
            throw new NotImplementedException();
        }
    }
}
