// Stand-in for Android.Content: Context's services, ActivityFlags and Intent (ContentResolver is in
// ContentResolver.cs).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.StandIn;

namespace Android.Content
{
    public partial class Context
    {
        public const string NotificationService = "notification";

        public virtual string PackageName => StandInDevice.PackageName;
        public virtual PackageManager PackageManager { get; } = new PackageManager();
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>
        /// Only prints the intent; no activity is resolved or started, so Android's
        /// ActivityNotFoundException never arises.
        /// </summary>
        public virtual void StartActivity(Intent intent) => StandInDevice.Report("activity", intent.ToString());

        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? new Android.App.NotificationManager()
            : name == StorageService ? new Android.OS.Storage.StorageManager() : (Java.Lang.Object)null;
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTask = 0x8000,
        ResetTaskIfNeeded = 0x200000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ActionMain = "android.intent.action.MAIN";

        public Intent(string action, Android.Net.Uri data = null)
        {
            Action = action;
            Data = data;
        }

        public string Action { get; set; }
        public string Package { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Prints action, data and package only, unlike Android's Intent { act=... } form, and
        /// leaves out flags and extras.
        /// </summary>
        public override string ToString() => $"{Action} {Data} {Package}".Replace("  ", " ").Trim();
    }
}
