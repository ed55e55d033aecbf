/*
 * Loads and shows a full-screen app-open ad with the Google Mobile Ads SDK, keeping at most one
 * loaded ad in currAd. InitAsync starts a load whose callback completes a task source with the ad,
 * or with null on failure. ShowAsync loads on demand, attaches a show callback and waits until
 * that callback reports dismissal or a failure to show. OnAdDismissed then clears the used ad and
 * starts loading the next one, so a later ShowAsync usually finds one ready.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.AppOpen;
using Android.Runtime;
using XFCom;
using XFCom.Services;

namespace XFCom.Adm.XFAndroid.Services;

public class AndroidAppOpenAdService : IAppOpenAdService
{
    public string UnitId { get; set; }

    public bool IsAdShowing { get; private set; }
    /// <summary>
    /// Passed to AppOpenAd.Load, so a change only affects loads started afterwards.
    /// </summary>
    public int Orientation { get; set; } = AppOpenAd.AppOpenAdOrientationPortrait;

    public AndroidAppOpenAdService(string openAppUnitId)
    {
        UnitId = openAppUnitId;
    }


    /// <summary>
    /// Non-null only while a load is in flight; it is cleared once the load finishes so the next
    /// InitAsync sends a fresh request.
    /// </summary>
    TaskCompletionSource<AppOpenAd> adLoadTcs;
    TaskCompletionSource<bool> adOpenTcs;

    AppOpenAd currAd;
    public bool IsAvailable => currAd != null;

    public async Task InitAsync()
    {
        // A call made during a pending load waits on the same task instead of sending a second
        // request.
        if (adLoadTcs != null)
        {
            await adLoadTcs.Task;
            return;
        }

        adLoadTcs = new TaskCompletionSource<AppOpenAd>();
        AppOpenAd.Load(XFComAndroidUtils.Context, UnitId, new AdRequest.Builder().Build(), Orientation, new AdLoadCallback(adLoadTcs));
        // Null when the load failed, which leaves IsAvailable false.
        currAd = await adLoadTcs.Task;
        adLoadTcs = null;
    }

    public async Task ShowAsync()
    {
        if (IsAdShowing)
            throw new InvalidOperationException("Ad is already showing");

        var activity = XFComAndroidUtils.Activity;

        if (activity is null)
            throw new InvalidOperationException("Activity is not set. Make sure Service Initialization was correctly called.");

        if (!IsAvailable)
        {
            await InitAsync();
        }

        // Checked again because the on-demand load may have failed, in which case the method
        // returns without showing anything.
        if (IsAvailable)
        {
            adOpenTcs = new TaskCompletionSource<bool>();
            currAd.FullScreenContentCallback = new AdShowCallback(this);
            currAd.Show(activity);
            // Completes from AdShowCallback when the ad is dismissed or fails to show.
            await adOpenTcs.Task;
        }
    }

    public void OnAdShowing()
    {
        IsAdShowing = true;
    }

    public async void OnAdDismissed(bool error)
    {
        IsAdShowing = false;
        // The shown ad is dropped, and the InitAsync below loads a new one in its place.
        currAd = null;
        adOpenTcs.SetResult(error);
        await InitAsync();
    }

    internal class AdLoadCallback : AppOpenAdCallback
    {
        readonly TaskCompletionSource<AppOpenAd> openAdTcs;
        public AdLoadCallback(TaskCompletionSource<AppOpenAd> tcs)
        {
            openAdTcs = tcs;
        }

        public override void OnAdLoaded(AppOpenAd appOpenAd)
        {
            openAdTcs?.SetResult(appOpenAd);
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            openAdTcs?.SetResult(null);
        }

    }

    internal abstract class AppOpenAdCallback : AppOpenAd.AppOpenAdLoadCallback
    {
        static Delegate cb_onAdLoaded;

        /// <summary>
        /// The attribute ties the Java onAdLoaded callback to the handler returned by
        /// GetOnAdLoadedHandler, which routes it through n_onAdLoaded to this virtual method.
        /// </summary>
        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/appopen/AppOpenAd;)V", "GetOnAdLoadedHandler")]
        public virtual void OnAdLoaded(AppOpenAd appOpenAd)
        {
        }

        static Delegate GetOnAdLoadedHandler()
        {
            if (cb_onAdLoaded == null)
                cb_onAdLoaded = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_onAdLoaded));
            return cb_onAdLoaded;
        }

        static void n_onAdLoaded(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Both objects are wrapped without taking over their JNI handles.
            var callback = Java.Lang.Object.GetObject<AppOpenAdCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var ad = Java.Lang.Object.GetObject<AppOpenAd>(native_p0, JniHandleOwnership.DoNotTransfer);
            callback.OnAdLoaded(ad);
        }
    }

    internal class AdShowCallback : FullScreenContentCallback
    {
        readonly AndroidAppOpenAdService service;
        public AdShowCallback(AndroidAppOpenAdService androidAdService)
        {
            service = androidAdService;
        }
        public override void OnAdFailedToShowFullScreenContent(AdError p0)
        {
            service.OnAdDismissed(true);
        }

        public override void OnAdShowedFullScreenContent()
        {
            service.OnAdShowing();
        }

        public override void OnAdDismissedFullScreenContent()
        {
            service.OnAdDismissed(false);
        }
    }
}
