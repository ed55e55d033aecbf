/*
 * Maps a FileDriveType to a drive icon for one-way bindings: Primary picks phone.png, External
 * picks sdcard.png, and any other value keeps drive-unknown.png. The chosen name then goes to
 * XFCommonUtils.GetEmbeddedImageSrc.
 */
using FileExplorer.Services;
using System;
using Xamarin.Forms;
using XFCom;

namespace FileExplorer.Converters
{
    public class DriveImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast requires a boxed FileDriveType, so null or another type throws.
            var type = (FileDriveType)value;
            var file = "drive-unknown.png";
            switch (type)
            {
                case FileDriveType.Primary:
                    file = "phone.png";
                    break;
                case FileDriveType.External:
                    file = "sdcard.png";
                    break;
            }
            return XFCommonUtils.GetEmbeddedImageSrc(file);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
