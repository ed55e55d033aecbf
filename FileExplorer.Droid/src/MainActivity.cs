/*
 * Android launcher activity that sets up platform services and starts the shared Xamarin.Forms
 * app. When a view intent supplies a file, content, http or https URI, OnCreate turns it into a
 * PlatformFile and stores it in App.PendingOpenning for the shared app. An uncaught-exception
 * handler is chained in front of whatever handler was already installed.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using AndroidX.Core.Content;
using Android;
using Android.Content.PM;
using Xamarin.Forms.Platform.Android;
using FileExplorer.Services;
using Android.App;
using XFCom;
using XFCom.ObreRex.XFAndroid;
using Xamarin.Essentials;

namespace FileExplorer.Droid
{
	[Activity(MainLauncher = true,
		ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
	[IntentFilter(new[] { Intent.ActionView },
		Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable, Intent.CategoryOpenable },
		DataSchemes = new[] { ContentResolver.SchemeFile, ContentResolver.SchemeContent, "http", "https" }, DataHost = "*", DataMimeType = "*/*")]
	public class MainActivity : FormsAppCompatActivity
	{
		// Passes each uncaught exception on to the handler that was installed before it, and
		// swallows anything that handler throws.
		class UncaughtHandler : Java.Lang.Object, Thread.IUncaughtExceptionHandler
		{
			MainActivity mainActivity;

			Thread.IUncaughtExceptionHandler prevHandler;

			public UncaughtHandler(MainActivity mainActivity, Thread.IUncaughtExceptionHandler prevHandler)
			{
				this.mainActivity = mainActivity;
				this.prevHandler = prevHandler;
			}

			public void UncaughtException(Thread t, Throwable e)
			{
				if (prevHandler != null)
				{
					try
					{
						prevHandler.UncaughtException(t, e);
					}
					catch
					{
					}
				}
			}
		}

		// Set to this activity on every OnCreate, so it always holds the most recently created
		// instance.
		public static Context Context;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Reads the current default before replacing it, so the earlier handler still runs.
			Thread.DefaultUncaughtExceptionHandler = new UncaughtHandler(this, Thread.DefaultUncaughtExceptionHandler);

			// XFCom Services Registered providers
			Context = this;
	        Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			XFComAndroidUtils.RegisterServices(this);
			XFComAdmAndroidUtils.RegisterAndroidAds(false, "YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
            XFComFirebaseAndroidUtils.RegisterFirebaseServices(true, true, true, 3600, null);
			XFComObreRexAndroidUtils.RegisterObreRexReward();
			
			// Forms must be initialised before LoadApplication creates the App.
			Xamarin.Forms.Forms.Init(this, savedInstanceState);

			LoadApplication(new App());
			Window.SetSoftInputMode(SoftInput.AdjustResize);

			var uri = this.Intent.Data;
			if (uri != null)
			{
				// A failed lookup stores null here, the same as having no pending file.
				App.PendingOpenning = ResolveFileUri(uri);
			}
		}

		// Reads the display name and size from the first row the resolver returns; any exception
		// gives null. For "report.pdf", ext is ".pdf".
		PlatformFile ResolveFileUri(Android.Net.Uri uri)
		{
			try
			{
				using (var c = ContentResolver.Query(uri, null, null, null))
				{
					var nameColumn = c.GetColumnIndex(IOpenableColumns.DisplayName);
					var sizeColumn = c.GetColumnIndex(IOpenableColumns.Size);
					c.MoveToFirst();
					var name = c.GetString(nameColumn);
					var ext = System.IO.Path.GetExtension(name);
					var mime = MimeMapping.TryGetMime(ext);
					return new PlatformFile
					{
						Name = name,
						Length = c.GetLong(sizeColumn),
						Path = uri.ToString(),
						IsFolder = false,
						Mime = mime,
						Ext = ext,
						CustomOpen = (() => ContentResolver.OpenInputStream(uri))
					};
				}
			}
			catch
			{
				return null;
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			// Lets Xamarin.Essentials finish its own pending permission requests.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}
	}
}
