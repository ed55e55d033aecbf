// Stand-in for Firebase Remote Config: the "server" is the JSON file named by FIREBASE_REMOTE_CONFIG
// (a flat object key -> value). Fetch reads it, Activate makes the fetched values current; defaults
// answer keys that have no current value.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    public interface IFirebaseRemoteConfigValue
    {
        string AsString();
    }

    public class FirebaseRemoteConfigSettings : Java.Lang.Object
    {
        public long MinimumFetchIntervalInSeconds { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly FirebaseRemoteConfigSettings settings = new FirebaseRemoteConfigSettings();

            public Builder SetMinimumFetchIntervalInSeconds(long seconds)
            {
                settings.MinimumFetchIntervalInSeconds = seconds;
                return this;
            }

            public FirebaseRemoteConfigSettings Build() => settings;
        }
    }

    public class FirebaseRemoteConfig : Java.Lang.Object
    {
        Dictionary<string, string> defaults = new Dictionary<string, string>();
        Dictionary<string, string> fetched;
        Dictionary<string, string> active = new Dictionary<string, string>();

        public static FirebaseRemoteConfig Instance { get; } = new FirebaseRemoteConfig();

        public FirebaseRemoteConfigSettings Settings { get; private set; }

        /// <summary>
        /// The minimum fetch interval stored here is never read by FetchAsync in this stub, so
        /// every fetch rereads the file, unlike Firebase, which serves cached values within that
        /// interval.
        /// </summary>
        public Task SetConfigSettingsAsync(FirebaseRemoteConfigSettings settings)
        {
            Settings = settings;
            return Task.CompletedTask;
        }

        public Task SetDefaultsAsync(IDictionary<string, string> values)
        {
            defaults = new Dictionary<string, string>(values);
            return Task.CompletedTask;
        }

        // Completes on the main looper, as Android delivers Firebase's task results.
        public Task FetchAsync()
        {
            var tcs = new TaskCompletionSource<bool>();
            Task.Run(() =>
            {
                var path = System.Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
                var values = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                    {
                        values[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Newtonsoft.Json.Formatting.None);
                    }
                }
                lock (this)
                {
                    fetched = values;
                }
            }).ContinueWith(t => Android.StandIn.StandInDevice.MainLooper.Post(() =>
            {
                if (t.IsFaulted)
                {
                    tcs.SetException(t.Exception.InnerExceptions);
                }
                else
                {
                    tcs.SetResult(true);
                }
            }));
            return tcs.Task;
        }

        // True when fetched values were made current.
        public bool Activate()
        {
            lock (this)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public IFirebaseRemoteConfigValue GetValue(string key)
        {
            lock (this)
            {
                return new Value(active.TryGetValue(key, out var v) || defaults.TryGetValue(key, out v) ? v : "");
            }
        }

        class Value : IFirebaseRemoteConfigValue
        {
            readonly string text;

            public Value(string text)
            {
                this.text = text;
            }

            public string AsString() => text;
        }
    }
}
