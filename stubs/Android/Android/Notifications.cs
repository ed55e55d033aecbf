// Stand-in for Android's notifications: channels, NotificationCompat.Builder, NotificationManagerCompat
// (a posted notification is printed as "[notification] #id title: text") and PendingIntent.
using System.Collections.Generic;
using Android.Content;
using Android.StandIn;

namespace Android.App
{
    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
            {
                Channels[channel.Id] = channel;
            }
        }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int SmallIcon { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; set; }
        public Android.Graphics.Bitmap LargeIcon { get; set; }
    }

    public class PendingIntent : Java.Lang.Object
    {
        public Intent Intent { get; private set; }

        /// <summary>
        /// Request code and flags are ignored; the intent is only held and never launched.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags) =>
            new PendingIntent { Intent = intent };
    }
}

namespace AndroidX.Core.App
{
    using Android.App;

    public static class NotificationCompat
    {
        public class Style : Java.Lang.Object
        {
        }

        public class BigPictureStyle : Style
        {
            /// <summary>
            /// The bitmap is dropped, so nothing of the big picture reaches the notification.
            /// </summary>
            public BigPictureStyle BigPicture(Android.Graphics.Bitmap picture) => this;

            public BigPictureStyle BigLargeIcon(Android.Graphics.Bitmap icon) => this;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context, string channelId)
            {
                n.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon)
            {
                n.SmallIcon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                n.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                n.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                n.ContentIntent = intent;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                n.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetLargeIcon(Android.Graphics.Bitmap icon)
            {
                n.LargeIcon = icon;
                return this;
            }

            /// <summary>
            /// The style is dropped, so an expanded picture never shows in the printed line.
            /// </summary>
            public Builder SetStyle(Style style) => this;

            public Notification Build() => n;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>
        /// Prints the notification instead of posting it; channel id, icons, large icon and content
        /// intent are not checked or shown.
        /// </summary>
        public void Notify(int id, Notification notification) =>
            StandInDevice.Report("notification", $"#{id} {notification.Title}: {notification.Text}");
    }
}
