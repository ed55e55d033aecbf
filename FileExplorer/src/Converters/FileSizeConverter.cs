/*
 * Formats a byte count for display through AppUtils.FormatFileSize. The value must be a boxed
 * long, so a boxed int or null throws on the cast.
 */
using System;
using Xamarin.Forms;

namespace FileExplorer.Converters
{
    public class FileSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return AppUtils.FormatFileSize((long)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
