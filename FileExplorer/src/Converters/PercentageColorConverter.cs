/*
 * Colors a usage fraction for display. The value must be a boxed float.
 */
using System;
using Xamarin.Forms;

namespace FileExplorer.Converters
{
    public class PercentageColorConverter : IValueConverter
    {
        public static readonly Color[] WarningColors = new[]
        {
            Color.FromRgb(25, 135, 84),
            Color.FromRgb(255, 193, 7),
            Color.FromRgb(220, 53, 69),
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var fraction = (float)value;
            // Below 0.5 gives the green entry, from 0.5 up to below 0.9 the amber one, and 0.9 or
            // more the red one. So 0.75 gives amber, and NaN fails both tests and gives red.
            return WarningColors[fraction < 0.5f ? 0 : fraction < 0.9f ? 1 : 2];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
