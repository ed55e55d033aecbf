// Stand-in for Xamarin.Essentials.Preferences: one JSON file in the device's app data folder,
// read again whenever the device folder changes.
using System;
using System.Collections.Generic;
using System.IO;
using Android.StandIn;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string loadedPath;

        static string FilePath => Path.Combine(StandInDevice.AppDataDir, "shared_prefs", "xamarin_essentials.json");

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static long Get(string key, long defaultValue) => Read(key, defaultValue);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, long value) => Write(key, value);
        public static void Set(string key, int value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value);

        public static void Remove(string key) => Change(v => v.Remove(key));

        public static void Clear() => Change(v => v.Clear());

        static T Read<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T)) : defaultValue;
            }
        }

        // Android stores a null string as a removal.
        static void Write(string key, object value) => Change(v =>
        {
            if (value == null)
            {
                v.Remove(key);
            }
            else
            {
                v[key] = value;
            }
        });

        static void Change(Action<Dictionary<string, object>> change)
        {
            lock (gate)
            {
                var v = Load();
                change(v);
                Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
                File.WriteAllText(loadedPath, JsonConvert.SerializeObject(v, Formatting.Indented));
            }
        }

        static Dictionary<string, object> Load()
        {
            var path = FilePath;
            if (values == null || path != loadedPath)
            {
                // Dates stay strings, as they were stored.
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), settings) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
                loadedPath = path;
            }
            return values;
        }
    }
}
