/*
 * Picks the icon for a file entry. It returns the Thumbnail when one is set, and otherwise an
 * embedded image named from the mime group, such as Types.Image.png. Values that are not a
 * BasicPlatformFile give null.
 */
using FileExplorer.Services;
using System;
using Xamarin.Forms;
using XFCom;

namespace FileExplorer.Converters
{
    public class FileIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is BasicPlatformFile file))
                return null;
            if (file.Thumbnail != null)
                return file.Thumbnail;
            MimeType mime;
            // Reading Mime can throw, so any failure falls back to MimeMapping.DefaultMime and
            // still yields an icon.
            try
            {
                mime = file.Mime;
            }
            catch
            {
                mime = MimeMapping.DefaultMime;
            }
            return XFCommonUtils.GetEmbeddedImageSrc(string.Format("Types.{0}.png", mime.Group));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
