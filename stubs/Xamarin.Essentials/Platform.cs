// Stand-in for Xamarin.Essentials' Platform, AppInfo and Launcher on the stand-in device.
using System.Threading.Tasks;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            CurrentActivity = activity;
        }

        // Requests are answered at once by the stand-in, so nothing is pending here.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }

    public static class AppInfo
    {
        public static string PackageName => StandInDevice.PackageName;
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        // The device has no other apps; the hand-over is reported.
        public static Task OpenAsync(OpenFileRequest request)
        {
            StandInDevice.Report("activity", "open with another app: " + request.File.FullPath);
            return Task.CompletedTask;
        }
    }
}
