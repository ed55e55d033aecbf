/*
 * Loads and shows a full-screen interstitial ad with the Google Mobile Ads SDK, holding at most
 * one loaded ad in currAd. InitAsync sends a load request and awaits a task source that
 * AdLoadCallback completes with the ad, or with null on failure. ShowAsync loads on demand when
 * nothing is held, shows the ad on the current activity and waits for AdShowCallback to report
 * dismissal or a failure to show. OnAdDismissed then resets the showing flag, drops the used ad
 * and starts the next load.
 */
using System;
using System.Threading.Tasks;
using XFCom;
using Android.Gms.Ads.Interstitial;
using Android.App;
using Android.Gms.Ads;
using Android.Runtime;
using XFCom.Adm.Services;

namespace XFCom.Adm.XFAndroid.Services;

public class AndroidIntersititialAdService : IIntersititialAdService
{
    public string UnitId { get; set; }

    public bool IsAdShowing { get; private set; }
    public bool IsAvailable => currAd != null;

    public AndroidIntersititialAdService(string unitId)
    {
        UnitId = unitId;
    }

    /// <summary>
    /// Set only while a load is pending; concurrent InitAsync calls await it rather than starting
    /// another load.
    /// </summary>
    TaskCompletionSource<InterstitialAd> adLoadTcs;
    TaskCompletionSource<bool> adOpenTcs;

    InterstitialAd currAd;

    public async Task InitAsync()
    {
        if (adLoadTcs != null)
        {
            await adLoadTcs.Task;
            return;
        }

        AdRequest request = new AdRequest.Builder().Build();
        adLoadTcs = new TaskCompletionSource<InterstitialAd>();
        InterstitialAd.Load(XFComAndroidUtils.Context, UnitId, request, new AdLoadCallback(adLoadTcs));
        // The result is null when the load failed, so IsAvailable stays false.
        currAd = await adLoadTcs.Task;
        adLoadTcs = null;
    }

    public async Task ShowAsync()
    {
        if (IsAdShowing)
            throw new InvalidOperationException("Ad is showing");

        var activity = XFComAndroidUtils.Activity;

        if (activity is null)
            throw new InvalidOperationException("Activity is not set. Make sure Service Initialization was correctly called.");
        // The rest of the method works with this local reference, reloading once if nothing was
        // held.
        InterstitialAd ad = currAd;
        if (ad == null)
        {
            await InitAsync();
            ad = currAd;
        }

        // The on-demand load failed, so there is nothing to show.
        if (ad == null)
            return;

        adOpenTcs = new TaskCompletionSource<bool>();
        ad.FullScreenContentCallback = new AdShowCallback(this);

        ad.Show(activity);

        // Finishes when the ad is closed or fails to show; the error flag it carries is not read
        // here.
        await adOpenTcs.Task;
    }

    public void OnAdShowing()
    {
        // Set from the SDK's shown callback, not when Show is called.
        IsAdShowing = true;
    }

    public async void OnAdDismissed(bool error)
    {
        IsAdShowing = false;

        currAd = null;
        adOpenTcs.SetResult(error);
        // Preloads a replacement so the next ShowAsync need not wait for a load.
        await InitAsync();
    }

    internal class AdLoadCallback : InterstitialCallback
    {
        readonly TaskCompletionSource<InterstitialAd> tcs;
        public AdLoadCallback(TaskCompletionSource<InterstitialAd> tcs)
        {
            this.tcs = tcs;
        }


        public override void OnAdLoaded(InterstitialAd interstitialAd)
        {
            tcs.SetResult(interstitialAd);
        }

        public override void OnAdFailedToLoad(LoadAdError p0)
        {
            tcs.SetResult(null);
        }
    }

    internal abstract class InterstitialCallback : InterstitialAdLoadCallback
    {
        /// <summary>
        /// Built on first request and reused for every later onAdLoaded call.
        /// </summary>
        static Delegate cb_onAdLoaded;

        /// <summary>
        /// Maps the Java onAdLoaded callback, by name and JNI signature, to the handler from
        /// GetOnAdLoadedHandler so it reaches this virtual method.
        /// </summary>
        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/interstitial/InterstitialAd;)V", "GetOnAdLoadedHandler")]
        public virtual void OnAdLoaded(InterstitialAd interstitialAd)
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
            var callback = Java.Lang.Object.GetObject<InterstitialCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var ad = Java.Lang.Object.GetObject<InterstitialAd>(native_p0, JniHandleOwnership.DoNotTransfer);
            callback.OnAdLoaded(ad);
        }
    }

    internal class AdShowCallback : FullScreenContentCallback
    {
        readonly AndroidIntersititialAdService service;
        public AdShowCallback(AndroidIntersititialAdService androidAdService)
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
