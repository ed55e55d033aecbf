// Stand-in for Google's mobile ads SDK (Android.Gms.Ads): loads succeed, on the main looper, for unit ids
// of the form ca-app-pub-<digits>/<digits> and fail otherwise; Show prints "[ad] shown <unit>", then
// "[ad] dismissed".
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.StandIn;

namespace Android.Gms.Ads
{
    public class AdRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdError : Java.Lang.Object
    {
        public AdError(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; }
        public string Message { get; }
    }

    public class LoadAdError : AdError
    {
        public LoadAdError(int code, string message) : base(code, message)
        {
        }
    }

    public abstract class AdLoadCallback : Java.Lang.Object
    {
        public virtual void OnAdFailedToLoad(LoadAdError error)
        {
        }

        // The binding reaches a subclass's OnAdLoaded(<ad type>) through its [Register] method; here by reflection.
        internal static void Load(string unitId, AdLoadCallback callback, FullScreenAd ad)
        {
            StandInDevice.MainLooper.Post(() =>
            {
                // Success depends only on the unit id's form in this stub, with no network
                // request, whereas the real SDK fetches an ad and can fail for other reasons.
                if (Regex.IsMatch(unitId ?? "", @"^ca-app-pub-\d+/\d+$"))
                {
                    callback.GetType().GetMethod("OnAdLoaded", new[] { ad.GetType() })?.Invoke(callback, new object[] { ad });
                }
                else
                {
                    StandInDevice.Report("ad", "failed to load " + unitId);
                    callback.OnAdFailedToLoad(new LoadAdError(3, "No fill."));
                }
            });
        }
    }

    public abstract class FullScreenContentCallback : Java.Lang.Object
    {
        public virtual void OnAdFailedToShowFullScreenContent(AdError error)
        {
        }

        public virtual void OnAdShowedFullScreenContent()
        {
        }

        public virtual void OnAdDismissedFullScreenContent()
        {
        }
    }

    // What app-open and interstitial ads share.
    public abstract class FullScreenAd : Java.Lang.Object
    {
        protected FullScreenAd(string unitId)
        {
            AdUnitId = unitId;
        }

        public string AdUnitId { get; }
        public FullScreenContentCallback FullScreenContentCallback { get; set; }

        public void Show(Activity activity)
        {
            StandInDevice.Report("ad", "shown " + AdUnitId);
            var callback = FullScreenContentCallback;
            callback?.OnAdShowedFullScreenContent();
            // Dismissal follows on the next looper turn with no user action, unlike the real SDK,
            // where the ad stays up until the user closes it.
            StandInDevice.MainLooper.Post(() =>
            {
                StandInDevice.Report("ad", "dismissed");
                callback?.OnAdDismissedFullScreenContent();
            });
        }
    }

    public class AdSize : Java.Lang.Object
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize FullBanner = new AdSize(468, 60);
        public static readonly AdSize LargeBanner = new AdSize(320, 100);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize WideSkyscraper = new AdSize(160, 600);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);
        public static readonly AdSize Fluid = new AdSize(-3, -4);
        public static readonly AdSize Invalid = new AdSize(0, 0);
        public static readonly AdSize Search = new AdSize(-3, 0);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public override string ToString() => $"{Width}x{Height}";
    }

    public class AdView : Android.Views.View
    {
        public AdView(Context context) : base(context)
        {
        }

        AdSize adSize;
        string adUnitId;

        // As on Android, each may be set only once on a view.
        public AdSize AdSize
        {
            get => adSize;
            set => adSize = adSize == null ? value : throw new Java.Lang.Exception("The ad size can only be set once on AdView.");
        }

        public string AdUnitId
        {
            get => adUnitId;
            set => adUnitId = adUnitId == null ? value : throw new Java.Lang.Exception("The ad unit ID can only be set once on AdView.");
        }

        /// <summary>
        /// The request is ignored and no ad is fetched in this stub, unlike the SDK, which loads a
        /// banner into the view.
        /// </summary>
        public void LoadAd(AdRequest request) => StandInDevice.Report("ad", $"banner {AdUnitId} {AdSize}");

        public override string StandInDescription => $"ad banner {AdUnitId} {AdSize}";
    }

    public static class MobileAds
    {
        public static void Initialize(Context context) => StandInDevice.Report("ad", "mobile ads initialized");
    }
}

namespace Android.Gms.Ads.AppOpen
{
    public class AppOpenAd : FullScreenAd
    {
        public const int AppOpenAdOrientationPortrait = 1;

        AppOpenAd(string unitId) : base(unitId)
        {
        }

        public static void Load(Context context, string unitId, AdRequest request, int orientation, AppOpenAdLoadCallback callback) =>
            AdLoadCallback.Load(unitId, callback, new AppOpenAd(unitId));

        public abstract class AppOpenAdLoadCallback : AdLoadCallback
        {
        }
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public class InterstitialAd : FullScreenAd
    {
        InterstitialAd(string unitId) : base(unitId)
        {
        }

        public static void Load(Context context, string unitId, AdRequest request, InterstitialAdLoadCallback callback) =>
            AdLoadCallback.Load(unitId, callback, new InterstitialAd(unitId));
    }

    public abstract class InterstitialAdLoadCallback : AdLoadCallback
    {
    }
}
