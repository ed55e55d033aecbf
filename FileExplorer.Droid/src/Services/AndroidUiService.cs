/*
 * Android implementation of IUtilsService, registered as a Xamarin.Forms dependency, that turns
 * timestamps into relative phrases.
 */
using System.IO;
using Android.App;
using Android.OS;
using Android.Text.Format;
using FileExplorer.Droid.Services;
using FileExplorer.Services;
using Xamarin.Essentials;
using Environment = Android.OS.Environment;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(AndroidUiService))]

namespace FileExplorer.Droid.Services
{
    public class AndroidUiService : IUtilsService
    {
        /// <summary>
        /// time is milliseconds since the epoch, and the text, such as "3 hours ago", is measured
        /// from now.
        /// </summary>
        public string GetRelativeTime(long time)
        {
            return DateUtils.GetRelativeTimeSpanString(time);
        }
    }
}
