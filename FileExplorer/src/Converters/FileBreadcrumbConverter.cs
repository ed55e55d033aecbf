/*
 * Chooses the label for one breadcrumb entry. A PlatformDrive shows its localized drive-type name
 * through DriveNameConverter.Convert, and a PlatformFile shows its Name. Anything else, or a file
 * whose Name is null, shows a question mark.
 */
using FileExplorer.Services;
using System;
using System.Text;
using Xamarin.Forms;

namespace FileExplorer.Converters
{
    public class FileBreadcrumbConverter : IValueConverter
    {
        public static readonly DriveNameConverter driveNameConverter = new DriveNameConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is PlatformDrive drive)
            {
                return DriveNameConverter.Convert(drive.Type);
            }
            return (value as PlatformFile)?.Name ?? "?";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
