using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms;
using Xunit;
using XFCom;
using XFCom.Adm.Views;
using XFCom.Adm.XFAndroid.Services;
using XFCom.ObreRex.Services.Settings;

namespace FileExplorer.Tests
{
    public class AdsAndFirebaseTests
    {
        // Starts the call on the main looper, as the app does, and waits for its task.
        static void OnMain(Func<Task> call)
        {
            // Wait returns false after 5000 ms, so a call that never finishes fails the assert
            // rather than blocking the run.
            Assert.True(StandInDevice.MainLooper.Send(call).Wait(5000));
        }

        /// <summary>
        /// The escaped text is anchored at both ends in multiline mode, so only whole event lines
        /// count: "[ad] shown X" does not match a line "[ad] shown X2".
        /// </summary>
        static int Count(string events, string line) => Regex.Matches(events, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;

        [Fact]
        public void Ads_AppOpenInterstitialOnEveryTenthListingAndBanner()
        {
            // One file gives each listing something to show, so Showing can tell when the listing
            // has finished.
            var app = new AppSession(storage => File.WriteAllText(Path.Combine(storage, "a.txt"), "a"));
            XFComAdmUtils.AppOpenAdService.UnitId = XFComAdmUtils.TestOpenAppAdUnitId;
            OnMain(XFComAdmUtils.AppOpenAdService.ShowAsync);
            Assert.Contains($"[ad] shown {XFComAdmUtils.TestOpenAppAdUnitId}\n[ad] dismissed", app.Events);

            XFComAdmUtils.IntersititialAdService.UnitId = XFComAdmUtils.TestInterstitialAdUnitId;
            // The first listing plus nine pulls make ten listings, and the assert below expects
            // exactly one interstitial across them.
            app.Tap("Internal storage");
            MenuAndRewardTests.Showing(app, "a.txt");
            // A pull lists again only once the last listing has finished.
            for (var i = 1; i < 10; i++)
            {
                app.Pull();
                MenuAndRewardTests.Showing(app, "a.txt");
            }
            Assert.Equal(1, Count(app.Events, "[ad] shown " + XFComAdmUtils.TestInterstitialAdUnitId));

            var banner = new AdMobView { AdUnitId = XFComAdmUtils.TestBannerAdUnitId, AdSize = AdSizeOption.Banner };
            var later = new AdMobView();
            var page = new ContentPage { Content = new StackLayout { Children = { banner, later } } };
            // The page holds two ad views; the second has no unit id yet.
            StandInDevice.MainLooper.Send(() => Application.Current.MainPage.Navigation.PushModalAsync(page));
            Assert.Contains($"ad banner {XFComAdmUtils.TestBannerAdUnitId} 320x50", app.Render());
            // The view without a unit id is not drawn, so only one banner line appears.
            Assert.Single(Regex.Matches(app.Shown, "ad banner"));

            // A unit id given later shows the hidden banner; a new size gets a new view, as an AdView takes it once.
            StandInDevice.MainLooper.Send(() =>
            {
                later.AdUnitId = XFComAdmUtils.TestBannerAdUnitId;
                banner.AdSize = AdSizeOption.LargeBanner;
            });
            // The first banner now draws at the large size, and the second, which was never given
            // a size, draws at 468x60.
            Assert.Contains($"ad banner {XFComAdmUtils.TestBannerAdUnitId} 320x100\nad banner {XFComAdmUtils.TestBannerAdUnitId} 468x60", app.Render());
        }

        [Fact]
        public void AdServices_FailedLoadShowsNothing_ShownAdCompletesOnlyWhenDismissed()
        {
            // The session supplies the device and app that the services below run in.
            new AppSession();
            // Both service types are built through dynamic so that one loop body can check each of
            // them.
            foreach (var make in new Func<string, dynamic>[] { id => new AndroidAppOpenAdService(id), id => new AndroidIntersititialAdService(id) })
            {
                // An unknown unit id makes the load fail: the service reports no ad available, and
                // ShowAsync shows nothing.
                var failing = make("no-such-unit");
                OnMain(() => failing.InitAsync());
                Assert.False(failing.IsAvailable);
                OnMain(() => failing.ShowAsync());
                Assert.DoesNotContain("[ad] shown", string.Join("\n", StandInDevice.Events));

                // The interstitial test unit id is used for both kinds here.
                var ad = make(XFComAdmUtils.TestInterstitialAdUnitId);
                Task shown = null;
                bool? pendingWhileShowing = null;
                // At the first "dismissed" event, the handler records whether ShowAsync's task was
                // still pending and the ad still showing. Other events assign null, which leaves
                // the value unset for ??= to fill later.
                Action<string, string> dismissed = (kind, text) => pendingWhileShowing ??= text == "dismissed" ? !shown.IsCompleted && ad.IsAdShowing : null;
                StandInDevice.EventRaised += dismissed;
                OnMain(() => shown = ad.ShowAsync());
                StandInDevice.EventRaised -= dismissed;
                // True proves that the show task was still open when the dismissal arrived, so it
                // completes only after the ad closes.
                Assert.True(pendingWhileShowing);
                Assert.False(ad.IsAdShowing);
                // Clearing the log means the next pass's DoesNotContain check sees only its own
                // events.
                StandInDevice.ClearEvents();
            }
        }

        [Fact]
        public void Firebase_RemoteConfigFetchedAtStartAndPushMessageNotifies()
        {
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "{\"DailyReward\": {\"ResetHours\": [4, 16], \"MaxHourNotf\": 22}}");
            // The variable points to the JSON file that the session reads remote config from at
            // start.
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", config);
            try
            {
                var app = new AppSession();
                var settings = new DefaultObreRexRemoteSettings();
                Assert.Equal(new[] { 4, 16 }, settings.ResetHours);
                // MaxHourNotf 22 comes from the file. MinHourNotf 9 and NotfId 48148 are not in
                // the file, so they keep their defaults.
                Assert.Equal((9, 22, 48148), (settings.MinHourNotf, settings.MaxHourNotf, settings.NotfId));

                Screen.Push("Sale", "Half price today");
                Assert.Matches(@"\[notification\] #\d+ Sale: Half price today", app.Events);
            }
            finally
            {
                // Cleared so that later tests start with default settings.
                Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);
            }
        }
    }
}
