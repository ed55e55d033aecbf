/*
 * Shows Android UI for shared code: notifications, toasts, the store page for rating, and app exit
 * or restart. CreateNotificationAsync registers the channel through CreateNotificationChannel,
 * builds a launch intent for the app's own package that carries any extras, and can fetch a
 * picture with GetBitmapFromURLAsync before posting. Most members read the current context or
 * activity from XFComAndroidUtils and keep no state of their own.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Android.Graphics;
using AndroidX.Core.App;
using AndroidNotif = AndroidX.Core.App.NotificationCompat;
using XFCom;
using XFCom.Services;
using Java.Net;
using Android.Content.PM;
using Java.Lang;
using Android.Content;

namespace XFCom.XFAndroid.Services
{

	public class AndroidUiService : IUiService
	{
		public async Task CreateNotificationAsync(NotificationContent notf)
		{

			if (notf.ChannelInfo == null)
				throw new ArgumentNullException(nameof(notf.ChannelInfo));
			// A null channel importance falls back to Default.
			CreateNotificationChannel(notf.ChannelInfo.Id, notf.ChannelInfo.Name, notf.ChannelInfo.Description, (Android.App.NotificationImportance)(notf.ChannelInfo.Importance ?? (int)Android.App.NotificationImportance.Default));

			var context = XFComAndroidUtils.Context;
			var packageName = context.PackageName;
			var pm = context.PackageManager;
			var appInfo = pm.GetApplicationInfo(packageName, PackageInfoFlags.MetaData);
			// Without an explicit icon, the application's own launcher icon is used as the small
			// icon.
			int iconId = notf.IconId ?? appInfo.Icon;

			var intent = pm.GetLaunchIntentForPackage(packageName);
			if (notf.ExtraData != null)
				foreach (var extra in notf.ExtraData)
					intent.PutExtra(extra.Item1, extra.Item2);
			// NewTask with ClearTask makes a tap start the app in a fresh task, dropping any
			// activities already open in it.
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			var pendingIntent = PendingIntent.GetActivity(context, 0, intent, 0);

			var builder = new AndroidNotif.Builder(context, notf.ChannelInfo.Id)
									.SetSmallIcon(iconId)
									.SetContentTitle(notf.Title)
									.SetContentText(notf.Message)
									.SetContentIntent(pendingIntent)
									.SetAutoCancel(true);

			if (notf.ImageUrl != null)
			{
				// A failed download or decode is swallowed, so the notification is still posted as
				// plain text.
				try
				{
					var pic = await GetBitmapFromURLAsync(notf.ImageUrl);
					builder.SetLargeIcon(pic)
								 .SetStyle(new AndroidNotif.BigPictureStyle()
								 .BigPicture(pic)
								 .BigLargeIcon(null));
				}
				catch(System.Exception) { }
			}
			// Posting again with the same Id replaces the earlier notification.
			NotificationManagerCompat.From(context).Notify(notf.Id, builder.Build());
		}

		/// <summary>
		/// Runs on a pool thread, since Android forbids network access on the main thread.
		/// </summary>
		public async Task<Android.Graphics.Bitmap> GetBitmapFromURLAsync(string src) => await Task.Run(async () =>
		{
			var url = new URL(src);
			HttpURLConnection connection = (HttpURLConnection)url.OpenConnection();
			try
			{
				connection.DoInput = true;
				await connection.ConnectAsync();
				using (var input = connection.InputStream)
					return await BitmapFactory.DecodeStreamAsync(input);
			}
			finally
			{
				// Disconnecting in finally frees the connection even when connecting or decoding
				// throws.
				connection.Disconnect();
			}
		});

		public void CreateNotificationChannel(string id, string name, string desc, Android.App.NotificationImportance importance)
		{
			// Notification channels exist only from API 26. On older versions this returns, and
			// notifications need no channel.
			if ((int)Android.OS.Build.VERSION.SdkInt < 26)
				return;

			NotificationChannel channel = new NotificationChannel(id, name, importance)
			{
				Description = desc
			};
			var service = (NotificationManager)XFComAndroidUtils.Context.GetSystemService(Android.App.Service.NotificationService);
			service.CreateNotificationChannel(channel);
		}

		public void RateApp()
		{
			var context = XFComAndroidUtils.Context;
			string appPackageName = context?.PackageName;
			string marketUrl = "market://details?id=" + appPackageName;
			try
			{
				// Throws when the Play Store package is not installed, which sends control to the
				// web-page fallback.
				context.PackageManager.GetPackageInfo("com.android.vending", PackageInfoFlags.Activities);
				var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(marketUrl));
				context.StartActivity(intent);
			}
			catch
			{
				string webUrl = "https://play.google.com/store/apps/details?id=" + appPackageName;
				var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(webUrl));
				intent.AddFlags(ActivityFlags.ResetTaskIfNeeded | ActivityFlags.NewTask);
				context.StartActivity(intent);
			}
		}

		public void ShowToast(string message)
		{
			var context = XFComAndroidUtils.Context;
			if (context == null)
				return;
			Toast.MakeText(context, message, ToastLength.Short).Show();
		}

		public void CloseApp() => JavaSystem.Exit(0);

		public void RestartApp()
		{
			var activity = XFComAndroidUtils.Activity;
			if (activity == null)
				return;

			var intent = activity.PackageManager.GetLaunchIntentForPackage(activity.PackageName);
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

			// The app's activities are finished before the new launch starts, and then the process
			// exits so the app restarts from scratch.
			activity.FinishAffinity();
			activity.StartActivity(intent);
			JavaSystem.Exit(0);
		}
	}
}
