// Stand-in for an Android device: one folder on this machine is its storage and app data, and
// what the device would show a person (toasts, notifications, started activities, ads) is
// printed and recorded here. Not part of Android's API; the other stand-in files build on it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.StandIn
{
    public static class StandInDevice
    {
        static string root;
        static readonly List<string> events = new List<string>();

        /// <summary>The device folder: ANDROID_DEVICE_ROOT, else a folder under the user's home.</summary>
        public static string Root
        {
            get
            {
                if (root == null)
                {
                    var env = System.Environment.GetEnvironmentVariable("ANDROID_DEVICE_ROOT");
                    root = string.IsNullOrEmpty(env)
                        ? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".android-device")
                        : env;
                    root = Path.GetFullPath(root);
                    Directory.CreateDirectory(PrimaryStorage);
                    Directory.CreateDirectory(AppDataDir);
                }
                return root;
            }
            set
            {
                root = value == null ? null : Path.GetFullPath(value);
                if (root != null)
                {
                    Directory.CreateDirectory(PrimaryStorage);
                    Directory.CreateDirectory(AppDataDir);
                }
            }
        }

        public static string PackageName { get; set; } = "com.xfcom.fileexplorer";

        public static string StorageDir => Path.Combine(Root, "storage");
        public static string PrimaryStorage => Path.Combine(Root, "storage", "emulated", "0");
        public static string AppDataDir => Path.Combine(Root, "data", "data", PackageName);

        /// <summary>Build.VERSION.SdkInt: ANDROID_SDK_INT, default 33.</summary>
        public static int SdkInt => int.TryParse(System.Environment.GetEnvironmentVariable("ANDROID_SDK_INT"), out var v) ? v : (int)Android.OS.BuildVersionCodes.Tiramisu;

        /// <summary>Storage access is granted unless ANDROID_DENY_STORAGE=1.</summary>
        public static bool StorageGranted => System.Environment.GetEnvironmentVariable("ANDROID_DENY_STORAGE") != "1";

        /// <summary>The main looper thread that Android runs the UI on.</summary>
        public static MainLooper MainLooper { get; } = new MainLooper();

        /// <summary>Set by a test to keep JavaSystem.Exit from ending the test run.</summary>
        public static Action<int> ExitHook { get; set; }

        /// <summary>Raised for every event the device prints (kind, text).</summary>
        public static event Action<string, string> EventRaised;

        public static bool Quiet { get; set; }

        /// <summary>Prints and records something the device shows, e.g. ("toast", "Saved").</summary>
        public static void Report(string kind, string text)
        {
            var line = $"[{kind}] {text}";
            lock (events)
            {
                events.Add(line);
            }
            if (!Quiet)
            {
                Console.WriteLine(line);
            }
            EventRaised?.Invoke(kind, text);
        }

        /// <summary>Every reported event so far, as "[kind] text".</summary>
        public static List<string> Events
        {
            get
            {
                lock (events)
                {
                    return new List<string>(events);
                }
            }
        }

        public static void ClearEvents()
        {
            lock (events)
            {
                events.Clear();
            }
        }

        public static void Exit(int code)
        {
            Report("exit", code.ToString());
            if (ExitHook != null)
            {
                ExitHook(code);
                return;
            }
            System.Environment.Exit(code);
        }
    }
}
