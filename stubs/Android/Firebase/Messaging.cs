// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): Deliver plays the Firebase console, handing a
// notification message to the app's registered FirebaseMessagingService ([Service] subclass).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(string title, string body)
        {
            notification = new Notification { Title = title, Body = body };
        }

        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();

        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            public string Title { get; set; }
            public string Body { get; set; }
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        /// <summary>
        /// Always calls OnMessageReceived, whereas real FCM shows a notification message in the
        /// system tray instead while the app is in the background.
        /// </summary>
        public static void Deliver(string title, string body)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract
                    && t.IsDefined(typeof(Android.App.ServiceAttribute), false));
            StandInDevice.Report("push", $"{title}|{body} -> {type?.Name ?? "no service"}");
            var service = (FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnMessageReceived(new RemoteMessage(title, body));
        }
    }
}
