/*
 * Tests of the menu (language, rating) and of the daily kaomoji rewards, both in the app and
 * directly on AndroidDailyRewardService. AtHour pins the TZ variable so the local clock reads a
 * chosen hour, and restores it afterwards. Until polls for work the app does on timers or the
 * thread pool. Fresh points the device at a new folder and builds a service over three rewards.
 * The direct tests use the reset hours 6, 12 and 18, where each reset starts a range that lasts
 * until the next one. They use a notification window of 9 to 20 o'clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Xamarin.Forms;
using Xunit;
using XFCom;
using XFCom.ObreRex.Services.Settings;
using XFCom.ObreRex.XFAndroid;
using XFCom.ObreRex.XFAndroid.Services;

namespace FileExplorer.Tests
{
    public class MenuAndRewardTests
    {
        class ThreeRewards : BaseDailyRewardsSettings
        {
            /// <summary>
            /// Three rewards keep the locked and unlocked sets small enough to check in full.
            /// </summary>
            public override IList Rewards { get; set; } = new List<string> { "a", "b", "c" };
        }

        // Runs body with the time zone pinned so that the local clock reads hour now.
        internal static void AtHour(int hour, Action body)
        {
            var old = Environment.GetEnvironmentVariable("TZ");
            // C# % keeps the sign, so 36 is added before the second modulo to give 0 to 23;
            // subtracting 12 gives -12 to 11. For hour 14 at UTC 20: (-6 % 24) = -6, +36 = 30, %24
            // = 6, -12 = -6.
            var offset = ((hour - DateTime.UtcNow.Hour) % 24 + 36) % 24 - 12;
            // Etc/GMT names have inverted signs: an offset of -6 becomes "Etc/GMT+6", which is
            // UTC-6, and local time 20 - 6 = 14.
            Environment.SetEnvironmentVariable("TZ", offset > 0 ? $"Etc/GMT-{offset}" : $"Etc/GMT+{-offset}");
            // Clearing the cache makes TimeZoneInfo.Local read TZ again, so DateTime.Now follows
            // it.
            TimeZoneInfo.ClearCachedData();
            try
            {
                body();
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", old);
                TimeZoneInfo.ClearCachedData();
            }
        }

        // Waits up to ten seconds for work the idle check cannot see (timers, the thread pool).
        internal static void Until(Func<bool> done)
        {
            // The wait polls every 50 ms and returns quietly after ten seconds; the caller's
            // assert reports the failure.
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
            }
        }

        internal static void Showing(AppSession app, string text)
        {
            Assert.Contains(text, app.Until(text));
        }

        // A reward service on a fresh device folder, as a worker run makes it.
        static AndroidDailyRewardService Fresh()
        {
            // A new root means no values stored by earlier services carry over.
            StandInDevice.Root = Path.Combine(Path.GetTempPath(), "reward-tests-" + Guid.NewGuid().ToString("N"));
            return new AndroidDailyRewardService(new ThreeRewards());
        }

        [Fact]
        public void Language_PickedInMenuRestartsAppInThatLanguage()
        {
            var app = new AppSession();
            app.Tap("menu");
            app.Tap("Language");
            app.Tap("中文");
            // The exit runs off the main flow, so the test waits for the exit hook to record a
            // code.
            Until(() => app.ExitCode != null);
            Assert.Contains("[activity] finished MainActivity", app.Events);
            Assert.Equal(0, app.ExitCode);

            // The relaunch reuses the device folder, so the chosen language is read back and the
            // home page shows in Chinese.
            var again = new AppSession(root: StandInDevice.Root);
            Assert.Contains("图片 (0)", again.Shown);
        }

        [Fact]
        public void RateUs_OpensStoreLinkInBrowserWithoutStoreApp()
        {
            var app = new AppSession();
            app.Tap("menu");
            app.Tap("Rate us");
            // With no store app, the store link is opened as a browser activity and shows up in
            // the events.
            Assert.Matches(@"\[activity\] .*https://play\.google\.com/store/apps/details\?id=com\.xfcom\.fileexplorer", app.Events);
        }

        [Fact]
        public void Kaomoji_FirstVisitUnlocksTenThenOnePerPeriodAndCopies()
        {
            var app = new AppSession();
            app.Tap("Kaomoji");
            Assert.Contains("Welcome! Here are your first kaomoji", app.Shown);
            // The first visit unlocks ten rewards at once.
            Assert.Equal(10, XFComObreRexUtils.DailyRewardService.UnlockedIndices.Count);
            app.Tap("Welcome!");
            Showing(app, "Tap a card to unlock");
            app.Tap("Tap a card to unlock");
            // The pick panel's cards come after the locked places in the list.
            Screen.Tap(int.Parse(Regex.Matches(app.Shown, @"\[(\d+)\] 🔒").Last().Groups[1].Value));
            Assert.Contains("New kaomoji unlocked!", app.Render());
            Assert.Equal(11, XFComObreRexUtils.DailyRewardService.UnlockedIndices.Count);
            // A second quick tap lands on a card before the pick panel hides, with no reward left.
            StandInDevice.MainLooper.Send(() => Application.Current.MainPage.Navigation.ModalStack.Last().FindByName<View>("PickPanel").IsVisible = true);
            Screen.Tap(int.Parse(Regex.Matches(app.Render(), @"\[(\d+)\] 🔒").Last().Groups[1].Value));
            Assert.DoesNotContain("[crash]", app.Events);
            Assert.Equal(11, XFComObreRexUtils.DailyRewardService.UnlockedIndices.Count);
            app.Render();
            app.Tap("New kaomoji unlocked!");
            Showing(app, "Come back in ");
            // The countdown to the next unlock is shown as hh:mm:ss.
            Assert.Matches(@"Come back in \d\d:\d\d:\d\d for a new kaomoji", app.Shown);

            // The text of list entry [1], without its "[1] " prefix, is what the tap should copy.
            var first = app.Shown.Split('\n').First(l => l.StartsWith("[1] ")).Substring(4).Trim();
            app.Tap("[1] ");
            Assert.Contains($"[clipboard] {first}", app.Events);
            Assert.Contains($"[toast] Copied {first}", app.Events);
        }

        [Fact]
        public void RewardNotification_WorkerPostsWhenDue_LocalAndRemoteSettings()
        {
            var config = Path.GetTempFileName();
            // The remote file sets the notification id to 77 and gives the title and text per
            // language.
            File.WriteAllText(config, "{\"DailyReward\": {\"NotfId\": 77, \"NotfTitle\": [{\"en\": \"Remote title\"}], \"NotfContent\": [{\"en\": \"Remote text\"}]}}");
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", config);
            try
            {
                // Hour 14 lies inside the notification window.
                AtHour(14, () =>
                {
                    var app = new AppSession();
                    // As MainPageFlyout.DebugNotification backdates it.
                    var s = XFComObreRexUtils.DailyRewardService;
                    // First run two days back, last notification 12 hours back and the unlock due
                    // an hour ago make a notification due.
                    s.FirstRun = DateTimeOffset.Now.AddDays(-2);
                    s.LastNotfTime = DateTimeOffset.Now.AddHours(-12);
                    s.NextUnlockTime = DateTimeOffset.Now.AddHours(-1);
                    Screen.Jobs();
                    // Two runs of the jobs still give exactly one notification, with the default
                    // id and the English local text.
                    Screen.Jobs();
                    Assert.Single(StandInDevice.Events, "[notification] #48148 A new kaomoji is waiting: Open File Explorer to unlock it".Equals);
                    Assert.Contains("[analytics] gacha_notf lang=en", app.Events);

                    // After this call the reward settings come from remote config, so the debug
                    // notification uses id 77 and the remote text.
                    XFComObreRexAndroidUtils.RegisterObreRexRemoteReward();
                    // The test makes the debug button visible before it taps it.
                    StandInDevice.MainLooper.Send(() => ((FlyoutPage)Application.Current.MainPage).Flyout.FindByName<Button>("btnDebugNotf").IsVisible = true);
                    app.Tap("menu");
                    app.Tap("Debug Only");
                    Until(() => app.Events.Contains("[notification] #77 Remote title: Remote text"));
                    Assert.Contains("[notification] #77 Remote title: Remote text", app.Events);
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", null);
            }
        }

        [Fact]
        public void SetUnlockTimestamps_NextUnlockAtStartOfNextResetRange()
        {
            AtHour(13, () =>
            {
                var s = Fresh();
                var next = s.SetUnlockTimestamps();
                // At 13 the current range is 12 to 17, so the next unlock is today at 18. The
                // returned time matches the stored one to the second.
                Assert.Equal(DateTimeOffset.Now.Date.AddHours(18), s.NextUnlockTime.Value.LocalDateTime);
                Assert.Equal(next.ToUnixTimeSeconds(), s.NextUnlockTime.Value.ToUnixTimeSeconds());
                Assert.False(s.CanGetReward);
            });
            // 18 to 5 o'clock is one range across midnight.
            AtHour(20, () =>
            {
                var s = Fresh();
                s.SetUnlockTimestamps();
                // At 20 the range 18 to 5 runs past midnight, so the next unlock is 6 o'clock
                // tomorrow.
                Assert.Equal(DateTimeOffset.Now.Date.AddDays(1).AddHours(6), s.NextUnlockTime.Value.LocalDateTime);
            });
            // One reset hour, or none, is a single range: the next unlock is that hour, or a day on.
            AtHour(13, () =>
            {
                // Called only for the new device folder; the service it returns is not used.
                Fresh();
                // With the single reset 6, the next unlock at 13 is 6 tomorrow, 24 + 6 = 30 hours
                // after today's midnight. With no reset hours it is now plus a day, 24 + 13 = 37.
                foreach (var (hours, next) in new[] { (new[] { 6 }, 30), (new int[0], 37) })
                {
                    var s = new AndroidDailyRewardService(new ThreeRewards { ResetHours = hours });
                    // Running the call on the pool with a five-second wait fails the test if the
                    // call does not end, rather than blocking the run.
                    Assert.True(Task.Run(s.SetUnlockTimestamps).Wait(5000));
                    Assert.Equal(DateTimeOffset.Now.Date.AddHours(next), s.NextUnlockTime.Value.LocalDateTime);
                }
            });
        }

        [Fact]
        public void CanGetReward_UntilNextUnlockAndWhileAnyLocked_IndicesKeptInPreferences()
        {
            var s = Fresh();
            Assert.True(s.CanGetReward);
            // Order and duplicates do not matter: {2, 0, 2} unlocks indices 0 and 2.
            s.UnlockRewards(new[] { 2, 0, 2 });
            // A second service reads the same indices back, so they are kept in preferences.
            var kept = new AndroidDailyRewardService(new ThreeRewards());
            Assert.Equal(new[] { 0, 2 }, kept.UnlockedIndices.OrderBy(i => i));
            Assert.Equal(new[] { "b" }, kept.GetLockedRewards<string>());
            Assert.False(kept.UnlockedAll);

            // A future NextUnlockTime blocks a reward until it passes.
            kept.NextUnlockTime = DateTimeOffset.Now.AddMinutes(1);
            Assert.False(kept.CanGetReward);
            kept.NextUnlockTime = DateTimeOffset.Now.AddSeconds(-1);
            Assert.True(kept.CanGetReward);
            // The argument 1 picks "b", the reward at index 1 of the full list.
            Assert.Equal("b", kept.UnlockReward<string>(1));
            Assert.True(kept.UnlockedAll);
            // With nothing left locked, no reward is offered even though the unlock time has
            // passed.
            Assert.False(kept.CanGetReward);
        }

        [Fact]
        public void ShouldSendNotification_InHourWindowAfterFirstDayInNewResetRange()
        {
            // With first run two days back, only hours 9 to 20 fall in the window.
            foreach (var (hour, inWindow) in new[] { (8, false), (9, true), (20, true), (21, false) })
            {
                AtHour(hour, () =>
                {
                    var s = Fresh();
                    s.FirstRun = DateTimeOffset.Now.AddDays(-2);
                    Assert.Equal(inWindow, s.ShouldSendNotification);
                });
            }
            // Hours 13 and 19 lie in ranges 12-17 and 18-5 of the resets 6, 12, 18.
            foreach (var hour in new[] { 13, 19 })
            {
                AtHour(hour, () =>
                {
                    var s = Fresh();
                    var now = DateTimeOffset.Now;
                    // A first run 23 hours back is under a day, so nothing is due; 25 hours back
                    // is.
                    s.FirstRun = now.AddHours(-23);
                    Assert.False(s.ShouldSendNotification);
                    s.FirstRun = now.AddHours(-25);
                    Assert.True(s.ShouldSendNotification);
                    // An hour back is 12 or 18, in the same range as 13 or 19, so nothing is due.
                    // Two hours back is 11 or 17, in the previous range, so it is due.
                    s.LastNotfTime = now.AddHours(-1);
                    Assert.False(s.ShouldSendNotification);
                    s.LastNotfTime = now.AddHours(-2);
                    Assert.True(s.ShouldSendNotification);
                    // An unlock that is not yet due stops the notification.
                    s.NextUnlockTime = now.AddHours(1);
                    Assert.False(s.ShouldSendNotification);
                });
            }
            // With one reset hour every hour shares one range, so a day since the last one makes it due.
            AtHour(13, () =>
            {
                Fresh();
                var s = new AndroidDailyRewardService(new ThreeRewards { ResetHours = new[] { 6 } });
                s.FirstRun = DateTimeOffset.Now.AddDays(-3);
                s.LastNotfTime = DateTimeOffset.Now.AddHours(-2);
                // With one reset hour, 2 hours back is in the same range; 25 hours back is over a
                // day, so it is due.
                Assert.False(s.ShouldSendNotification);
                s.LastNotfTime = DateTimeOffset.Now.AddHours(-25);
                Assert.True(s.ShouldSendNotification);
            });
        }
    }
}
