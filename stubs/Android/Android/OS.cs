// Stand-in for Android.OS (Build, Environment, storage volumes), ContextCompat.GetExternalFilesDirs,
// DateUtils' relative time, Manifest permissions and Settings actions. Primary storage is
// <root>/storage/emulated/0; every other folder in <root>/storage is a removable volume.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.StandIn;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)StandInDevice.SdkInt;
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaMountedReadOnly = "mounted_ro";
        public const string DirectoryDownloads = "Download";

        public static bool IsExternalStorageManager => StandInDevice.StorageGranted;
    }
}

namespace Android.OS.Storage
{
    public class StorageVolume : Java.Lang.Object
    {
        public Java.IO.File Directory { get; set; }
        public bool IsPrimary { get; set; }
        /// <summary>
        /// Every volume reports mounted here, where Android reports each volume's actual state.
        /// </summary>
        public string State => Android.OS.Environment.MediaMounted;
        public string MediaStoreVolumeName => IsPrimary ? "external_primary" : Directory.Name.ToLowerInvariant();
    }

    public class StorageManager : Java.Lang.Object
    {
        public IList<StorageVolume> StorageVolumes
        {
            get
            {
                var volumes = new List<StorageVolume> { new StorageVolume { Directory = new Java.IO.File(StandInDevice.PrimaryStorage), IsPrimary = true } };
                volumes.AddRange(System.IO.Directory.GetDirectories(StandInDevice.StorageDir)
                    .Where(d => Path.GetFileName(d) != "emulated")
                    .OrderBy(d => d, StringComparer.Ordinal)
                    .Select(d => new StorageVolume { Directory = new Java.IO.File(d) }));
                return volumes;
            }
        }
    }
}

namespace Android.Content
{
    public partial class Context
    {
        public const string StorageService = "storage";
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>
    /// GetExternalFilesDirs ignores the type argument and does not create the folders, whereas
    /// Android appends the type as a subfolder and creates each folder it returns.
    /// </summary>
    public static class ContextCompat
    {
        // <volume>/Android/data/<package>/files for each storage volume.
        public static Java.IO.File[] GetExternalFilesDirs(Android.Content.Context context, string type) =>
            new Android.OS.Storage.StorageManager().StorageVolumes
                .Select(v => new Java.IO.File(Path.Combine(v.Directory.AbsolutePath, "Android", "data", context.PackageName, "files")))
                .ToArray();
    }
}

namespace AndroidX.Core.View
{
    // The app imports this namespace; it calls nothing in it.
    public static class ViewCompat
    {
    }
}

namespace Android.Text.Format
{
    public static class DateUtils
    {
        // Relative to now, as "just now", "5 minutes ago", "2 days ago" or "in 3 hours"; a date past a week.
        public static string GetRelativeTimeSpanString(long time)
        {
            var then = DateTimeOffset.FromUnixTimeMilliseconds(time);
            var span = DateTimeOffset.Now - then;
            var ago = span.Duration();
            if (ago.TotalDays >= 7)
            {
                return then.ToLocalTime().ToString("MMM d, yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            var (n, unit) = ago.TotalMinutes < 1 ? (0, null)
                : ago.TotalHours < 1 ? ((int)ago.TotalMinutes, "minute")
                : ago.TotalDays < 1 ? ((int)ago.TotalHours, "hour")
                : ((int)ago.TotalDays, "day");
            if (unit == null)
            {
                return "just now";
            }
            var text = $"{n} {unit}{(n == 1 ? "" : "s")}";
            return span.Ticks >= 0 ? text + " ago" : "in " + text;
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ManageExternalStorage = "android.permission.MANAGE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}
