/*
 * Maps a bound value to a new solid brush: null gives gray, a boolean gives green for true and red
 * for false, the string "none" gives wheat and any other string white. Values of any other type
 * raise ValueUnavailableException, and ConvertBack throws, so bindings using it must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GARRALIA.Wpf.Converters
{
    public class BoolToStoplightBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new SolidColorBrush(Colors.Gray);
            }

            if (value is bool)
            {
                return new SolidColorBrush((bool)value ? Colors.Green : Colors.Red);
            }

            if (value is bool?)
            {
                var b = (bool?) value;
                if (!b.HasValue)
                {
                    return new SolidColorBrush(Colors.Gray);
                }
                return new SolidColorBrush(b.Value ? Colors.Green : Colors.Red);
            }

            if (value is string)
            {
                // The comparison is exact and case-sensitive, so "None" falls through to white.
                if (value.ToString() == "none")
                {
                    return new SolidColorBrush(Colors.Wheat);
                }
                return new SolidColorBrush(Colors.White);
            }

            throw new ValueUnavailableException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
