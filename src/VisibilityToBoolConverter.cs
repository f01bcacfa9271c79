/*
 * WPF value converter that maps Visibility to bool for bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Quabetro.Visualization
{
    public sealed class VisibilityToBoolConverter : IValueConverter
    {
        object IValueConverter.Convert(Object value, Type targetType,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visibility.Visible gives true. Hidden, Collapsed, null and any non-Visibility
            // value give false.
            if (value != null && value is Visibility && (Visibility)value == Visibility.Visible)

                return true;
            else
                return false;
        }

        object IValueConverter.ConvertBack(Object value, Type targetType,
            Object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so a binding that writes back from its target
            // would throw here.
            throw new NotImplementedException();
        }
    }
}
