using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Firebase.Analytics;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using Newtonsoft.Json;
using XFCom.Services;
using XFCom.XFFirebase.Services;

namespace XFCom.XFFirebase.XFAndroid.Services
{
    /// <summary>
    /// Logs an event that carries exactly one string parameter, built from key and value.
    /// </summary>
    public class AndroidFirebaseAnlService : IFirebaseAnlService
    {
        public void LogEvent(string name, string key, string value)
        {
            // A fresh bundle on each call means no parameter from an earlier event can carry over.
            var bundle = new Bundle();
            bundle.PutString(key, value);
            FirebaseAnalytics.GetInstance(XFComAndroidUtils.Context).LogEvent(name, bundle);
        }
    }

    public class AndroidFirebaseMessageService : IFirebaseMessageService
    {
    }

    public class AndroidFirebaseRemoteConfigService : IFirebaseRemoteConfigService
    {
        static FirebaseRemoteConfig Config => FirebaseRemoteConfig.Instance;

        public void Initialize(long fetchIntervalSeconds, Dictionary<string, string> defaults)
        {
            // The returned tasks are not awaited, so Initialize returns without waiting for the
            // settings or defaults to apply.
            Config.SetConfigSettingsAsync(new FirebaseRemoteConfigSettings.Builder().SetMinimumFetchIntervalInSeconds(fetchIntervalSeconds).Build());
            // A null map skips SetDefaultsAsync, so any defaults already set remain in place.
            if (defaults != null)
            {
                Config.SetDefaultsAsync(defaults);
            }
        }

        /// <summary>
        /// Fetched values take effect only after ActivateFetch.
        /// </summary>
        public Task FetchSettingsAsync() => Config.FetchAsync();

        public void ActivateFetch() => Config.Activate();

        // Values are JSON text; strings are taken as they are. A missing or unreadable value gives fallback's.
        public T Get<T>(string key, Func<T> fallback)
        {
            var text = Config.GetValue(key).AsString();
            if (string.IsNullOrEmpty(text))
            {
                return fallback();
            }
            try
            {
                // The cast through object lets the raw text be returned as T when T is string.
                // Every other type is parsed as JSON.
                return typeof(T) == typeof(string) ? (T)(object)text : JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonException)
            {
                return fallback();
            }
        }
    }

    /// <summary>
    /// A push message that reaches the app (in front, or a data message) is posted as a notification.
    /// </summary>
    public class DefaultFcmHandler : FirebaseMessagingService
    {
        static readonly NotificationChannelInfo Channel = new NotificationChannelInfo { Id = "fcm_default", Name = "Messages", Description = "Push messages" };
        /// <summary>
        /// Ids start at 1001 and rise by one per message. Interlocked keeps them distinct when
        /// messages arrive at the same time.
        /// </summary>
        static int lastId = 1000;

        public override void OnMessageReceived(RemoteMessage message)
        {
            var notification = message.GetNotification();
            // A data-only message has no notification part, so its title and message are null.
            // Wait blocks until creation finishes.
            XFCommonUtils.Ui.CreateNotificationAsync(new NotificationContent
            {
                Id = Interlocked.Increment(ref lastId),
                Title = notification?.Title,
                Message = notification?.Body,
                ChannelInfo = Channel,
                ExtraData = message.Data.Select(p => (p.Key, p.Value)).ToList(),
            }).Wait();
        }
    }
}
