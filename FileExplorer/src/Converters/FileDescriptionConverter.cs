/*
 * Builds a one-line summary of a PlatformFile by joining parts with " / ": the size, then the
 * kind, then the relative modification time. Values that are not a PlatformFile give "Unknown".
 */
using FileExplorer.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FileExplorer.Converters
{
    public class FileDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// When false, folders skip the size part and give only the localized folder label and the
        /// relative time.
        /// </summary>
        public bool ShowFolderSize { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is PlatformFile file))
                return "Unknown";

            var items = new List<string>();
            if (ShowFolderSize || !file.IsFolder)
                items.Add(AppUtils.FormatFileSize(file.Length));
            if (file.IsFolder)
                items.Add("folder".Loc());
            else
                items.Add(file.Mime.FriendlyName);

            // For example, a file gives "<formatted size> / <mime friendly name> / <relative
            // time>".
            items.Add(App.Utils.GetRelativeTime(file.LastModified));

            return string.Join(" / ", items);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
