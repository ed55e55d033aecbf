/*
 * Extends the daily reward settings with values read from remote config under a fixed key, fetched
 * once in the constructor. Each remote value that is present overrides the base default, and
 * absent ones leave the default alone. Notification and channel texts arrive as per-language
 * dictionaries, which TryLoc resolves against the current language code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XFCom.ObreRex;

using XFCom;

using XFCom.Services;

namespace XFCom.ObreRex.Services.Settings {
    public abstract class BaseRemoteDailyRewardSettings : BaseDailyRewardsSettings {
        private string LangCode => XFCommonUtils.I18n.LanguageCode;

        public const string DefaultRemoteConfigKey = "DailyReward";
        public string RemoteConfigKey => DefaultRemoteConfigKey;

        public DailySettingsRemoteModel? RemoteSettings { get; set; }

        public BaseRemoteDailyRewardSettings() {
            DailySettingsRemoteModel? remote;
            try {
                // A failed fetch is treated the same as a missing entry: RemoteSettings is never
                // assigned, so it stays null and every base default stays in force.
                remote = RemoteSettings = XFComFirebaseUtils.Config.Get(RemoteConfigKey, () => (DailySettingsRemoteModel?)null);
            }
            catch (Exception) {
                remote = null;
            }
            if (remote != null) {
                ResetHours = remote.ResetHours ?? ResetHours;
                MinHourNotf = remote.MinHourNotf ?? MinHourNotf;
                MaxHourNotf = remote.MaxHourNotf ?? MaxHourNotf;
                NotfId = remote.NotfId ?? NotfId;
            }
        }

        public override NotificationContent GetNotificationContent() {
            var @default = base.GetNotificationContent();

            var remote = RemoteSettings;
            if (remote == null)
                return @default;

            var notfTitle = remote.NotfTitle;
            var notfContent = remote.NotfContent;
            // Titles and contents are paired by index, so both arrays must be present, non-empty
            // and of equal length. Otherwise the whole base content is used rather than a mix of
            // sources.
            if (notfTitle == null || notfContent == null || notfTitle.Length != notfContent.Length || notfTitle.Length == 0)
                return @default;
            // For example, with three titles and three contents, index is 0, 1 or 2, and the title
            // and message come from the same slot. A slot that resolves to nothing falls back to
            // the base text.
            var index = new Random().Next(notfTitle.Length);
            var title = TryLoc(notfTitle[index]) ?? @default.Title;
            var message = TryLoc(notfContent[index]) ?? @default.Message;

            return new NotificationContent {
                Id = NotfId,
                Title = title,
                Message = message,

                ChannelInfo = GetChannelInfo() ?? @default.ChannelInfo
            };
        }

        public override NotificationChannelInfo GetChannelInfo() {
            var @default = base.GetChannelInfo();

            var remote = RemoteSettings?.ChannelInfo;
            if (remote == null)
                return @default;

            return new NotificationChannelInfo {
                Id = remote.Id ?? @default.Id,
                Name = TryLoc(remote.Name) ?? @default.Name,
                Description = TryLoc(remote.Description) ?? @default.Description,
            };
        }

        /// <summary>
        /// Returns null only for a null or empty dictionary, which lets callers fall back with ??.
        /// For example, with entries for en and fr and language code de, the en text is returned.
        /// </summary>
        public string? TryLoc(Dictionary<string, string>? values) {
            if (values == null || values.Count == 0)
                return null;
            // exact match
            if (values.TryGetValue(LangCode, out var value))
                return value;

            // en fallback
            if (values.TryGetValue("en", out value))
                return value;

            // first fallback
            return values.First().Value;
        }

        public class DailySettingsRemoteModel {
            public int[]? ResetHours { get; set; }
            public int? MinHourNotf { get; set; }
            public int? MaxHourNotf { get; set; }
            public int? NotfId { get; set; }
            public Dictionary<string, string>[]? NotfTitle { get; set; }
            public Dictionary<string, string>[]? NotfContent { get; set; }
            public RemoteNotificationChannelInfo? ChannelInfo { get; set; }
            public class RemoteNotificationChannelInfo {
                public string? Id { get; set; }
                public Dictionary<string, string>? Name { get; set; }
                public Dictionary<string, string>? Description { get; set; }
            }
        }
    }
}
