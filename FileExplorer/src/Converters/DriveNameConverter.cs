/*
 * Turns a FileDriveType into display text by building a key from the enum name, such as
 * DriveType_External, and passing it to Loc.
 */
using FileExplorer.Services;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FileExplorer.Converters
{
    public class DriveNameConverter : IValueConverter
    {
        /// <summary>
        /// Static so FileBreadcrumbConverter can call it directly without a binding.
        /// </summary>
        public static string Convert(FileDriveType type)
        {
            return $"DriveType_{type}".Loc();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert((FileDriveType)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
