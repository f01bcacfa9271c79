using System;
using System.Windows.Data;
using Quabetro.Visualization;

namespace Quabetro.Visualization
{
    public class EnumToIntConverter : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Converts a Location to an int for the binding in the RendalorProgressBar.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A Location value becomes its underlying integer; a null input gives zero.
            return (System.Convert.ToInt32(value));
        }

        /// <summary>
        /// Converts an int back to a Location for the RendalorProgressBar.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This cast only succeeds when the boxed value is already a Location or its exact
            // underlying type; any other type throws.
            return (Location)value;
        }
    }
}
