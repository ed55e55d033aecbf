/*
 * Checks the localisation helpers and the fallback rules of the daily-reward remote settings. Each
 * test gets a fresh storage root and a Chinese-language I18n service loaded from this assembly.
 * The settings read their remote model through a config service that is set globally before each
 * settings object is made. The rules checked are fallback chains: the current language, then
 * English, then the key or the first entry, plus whole or per-field defaults for notification and
 * channel text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Xunit;
using XFCom;
using XFCom.ObreRex.Services.Settings;
using XFCom.Services;
using XFCom.XFFirebase.Services;
using Model = XFCom.ObreRex.Services.Settings.BaseRemoteDailyRewardSettings.DailySettingsRemoteModel;

namespace FileExplorer.Tests
{
    public class XFComRulesTests
    {
        // Remote config server stand-in: answers the daily-reward key with Value.
        class FakeConfig : IFirebaseRemoteConfigService
        {
            public Model Value;
            public void Initialize(long fetchIntervalSeconds, Dictionary<string, string> defaults) { }
            public Task FetchSettingsAsync() => Task.CompletedTask;
            public void ActivateFetch() { }
            public T Get<T>(string key, Func<T> fallback) => key == "DailyReward" ? (T)(object)Value : fallback();
        }

        public XFComRulesTests()
        {
            // xUnit makes a new instance for every test, so each test gets its own root folder.
            StandInDevice.Root = Path.Combine(Path.GetTempPath(), "xfcom-tests-" + Guid.NewGuid().ToString("N"));
            XFCommonUtils.I18n = new I18nService(typeof(XFComRulesTests).Assembly) { LanguageCode = "zh" };
        }

        static DefaultObreRexRemoteSettings Settings(Model remote)
        {
            // Sets the shared config service before creating the settings, so the settings read
            // the given model.
            XFComFirebaseUtils.Config = new FakeConfig { Value = remote };
            return new DefaultObreRexRemoteSettings();
        }

        /// <summary>
        /// Builds a dictionary from alternating keys and values; the integer division drops an odd
        /// last item, and D() gives an empty dictionary.
        /// </summary>
        static Dictionary<string, string> D(params string[] pairs) =>
            Enumerable.Range(0, pairs.Length / 2).ToDictionary(i => pairs[2 * i], i => pairs[2 * i + 1]);

        [Fact]
        public void Loc_FallsBackFromLanguageToEnglishToKey()
        {
            Assert.Equal(new[] { "English", "中文" }, XFCommonUtils.I18n.Languages.Select(l => l.ToString()).OrderBy(n => n));
            // greet is formatted with its argument in the current language, onlyEn has no Chinese
            // text and falls back to English, and a key with no entry comes back unchanged.
            Assert.Equal("你好 Ann", "greet".Loc("Ann"));
            Assert.Equal("English only", "onlyEn".Loc());
            Assert.Equal("missingKey", "missingKey".Loc());
            XFCommonUtils.I18n.LanguageCode = "en";
            Assert.Equal("Hello Ann", XFCommonUtils.Loc("greet", "Ann"));
        }

        [Fact]
        public void TryLoc_PrefersLanguageThenEnglishThenFirstEntry()
        {
            var s = Settings(null);
            Assert.Equal("z", s.TryLoc(D("en", "e", "zh", "z")));
            Assert.Equal("e", s.TryLoc(D("fr", "f", "en", "e")));
            // With neither the current language nor English present, the first entry, fr, is used;
            // an empty or null dictionary gives null.
            Assert.Equal("f", s.TryLoc(D("fr", "f", "de", "d")));
            Assert.Null(s.TryLoc(D()));
            Assert.Null(s.TryLoc(null));
        }

        [Theory]
        [InlineData(1, 2)]
        [InlineData(0, 0)]
        [InlineData(-1, 1)]
        public void NotificationContent_FallsBackWholeWhenTitlesAndContentsDoNotPair(int titles, int contents)
        {
            // A negative count gives a null list, so the cases are one title with two contents,
            // two empty lists, and a null title list with one content. In each case the lists fail
            // to pair, so the whole notification takes the defaults and keeps only the remote id
            // 7.
            Dictionary<string, string>[] List(int n) => n < 0 ? null : Enumerable.Repeat(D("zh", "remote"), n).ToArray();
            var n = Settings(new Model { NotfId = 7, NotfTitle = List(titles), NotfContent = List(contents) }).GetNotificationContent();
            Assert.Equal((7, "Reward ready", "Come back"), (n.Id, n.Title, n.Message));
        }

        [Fact]
        public void NotificationContent_UsesOneRemotePairAndDefaultsPerEmptyField()
        {
            var paired = Settings(new Model
            {
                NotfTitle = new[] { D("en", "T0"), D("en", "T1") },
                NotfContent = new[] { D("en", "M0"), D("en", "M1") },
            }).GetNotificationContent();
            // Both lists have two entries; comparing the text after the first letter, 0 or 1,
            // checks that the title and the message come from the same index.
            Assert.Equal(paired.Title.Substring(1), paired.Message.Substring(1));

            var empty = Settings(new Model { NotfTitle = new[] { D() }, NotfContent = new[] { D("zh", "M") } }).GetNotificationContent();
            // An empty title dictionary falls back to the default title alone, while the message M
            // still comes from the remote pair.
            Assert.Equal(("Reward ready", "M"), (empty.Title, empty.Message));
        }

        [Fact]
        public void ChannelInfo_FallsBackPerField()
        {
            var none = Settings(new Model()).GetChannelInfo();
            // With no channel info, every field takes its default.
            Assert.Equal(("GachaNotf", "Rewards", "Reward news"), (none.Id, none.Name, none.Description));

            var remote = Settings(new Model
            {
                ChannelInfo = new Model.RemoteNotificationChannelInfo { Name = D("de", "Belohnung"), Description = D() },
            }).GetChannelInfo();
            // Name has only a German entry, which TryLoc still returns as the first entry; the
            // empty description falls back to the default, and Id keeps its default.
            Assert.Equal(("GachaNotf", "Belohnung", "Reward news"), (remote.Id, remote.Name, remote.Description));
        }
    }
}
