// Stand-in for Xamarin.Forms' Android start-up (Forms.Init, ExportRendererAttribute): installs headless
// platform services that run on the stand-in's main looper, a ticker that really ticks, and registers the
// assemblies' ExportRenderer and Dependency attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool initialized;

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            // Tests launch the app several times in one process; the services stay installed.
            if (initialized)
            {
                return;
            }
            initialized = true;
            Device.PlatformServices = new StandInPlatformServices();
            Device.Info = new StandInDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new LooperTicker());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            PageHost.SubscribeAlerts();
        }

        sealed class StandInPlatformServices : IPlatformServices
        {
            // Timers are kept here so the collector does not stop them.
            static readonly HashSet<Timer> timers = new HashSet<Timer>();

            public bool IsInvokeRequired => !StandInDevice.MainLooper.IsMainThread;

            /// <summary>
            /// Always Light in this stub, whereas Xamarin.Forms on Android follows the device's
            /// night-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => StandInDevice.MainLooper.Post(action);

            public Ticker CreateTicker() => new LooperTicker();

            // The app's assemblies load lazily here, so their references are loaded to find every attribute.
            public Assembly[] GetAssemblies()
            {
                var all = AppDomain.CurrentDomain.GetAssemblies().ToList();
                for (var i = 0; i < all.Count; i++)
                {
                    foreach (var name in all[i].GetReferencedAssemblies())
                    {
                        if (!name.Name.StartsWith("System") && !name.Name.StartsWith("Microsoft") && name.Name != "netstandard" && name.Name != "mscorlib"
                            && !all.Any(a => a.GetName().Name == name.Name))
                        {
                            try
                            {
                                all.Add(Assembly.Load(name));
                            }
                            catch (IOException)
                            {
                            }
                        }
                    }
                }
                return all.ToArray();
            }

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// The cancellation token is ignored in this stub, unlike Xamarin.Forms, which passes
            /// it to the HTTP request.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);

            /// <summary>
            /// Throws in this stub, whereas Xamarin.Forms on Android returns an isolated store for
            /// the app.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => StandInDevice.Report("activity", "view " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => StandInDevice.MainLooper.Post(() =>
                {
                    // Rescheduled only after the callback ran, as Android's handler does.
                    if (callback())
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        lock (timers)
                        {
                            timers.Remove(timer);
                        }
                        timer.Dispose();
                    }
                }));
                lock (timers)
                {
                    timers.Add(timer);
                }
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => FormsAppCompatActivity.Current?.FinishAffinity();

            // A label's text decides its size; other views take a fixed small size.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                var text = (view as Label)?.Text ?? (view as Button)?.Text ?? "";
                // Nothing is measured here: a 5-character label in a 300-wide constraint gets
                // Max(40, 40) = 40 by 40, unlike Xamarin.Forms, which measures the native view.
                return new SizeRequest(new Size(Math.Min(widthConstraint, Math.Max(40, text.Length * 8)), 40));
            }
        }

        sealed class StandInDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        // Ticks every 16 ms on the main looper, as Android's choreographer drives animations.
        sealed class LooperTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => StandInDevice.MainLooper.Post(() => SendSignals(-1)), null, 16, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}
