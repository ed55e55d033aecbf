using System;
using System.Collections;
using System.Collections.Generic;
using XFCom.Services;

namespace XFCom.ObreRex.Services.Settings
{
    public abstract class BaseDailyRewardsSettings
    {
        public const int DefaultNotfId = 48148;

        /// <summary>
        /// Values must be ascending, because GetNumRange takes the first boundary above an hour.
        /// One hour (or none) makes a single range: the next unlock is then that hour, or a day on.
        /// </summary>
        public virtual int[] ResetHours { get; set; } = new int[]
        {
            6, 12, 18
        };

        //Hours we can send the notification during
        public virtual int MinHourNotf { get; set; } = 9;
        public virtual int MaxHourNotf { get; set; } = 20;

        public virtual int NotfId { get; set; } = DefaultNotfId;

        public virtual NotificationChannelInfo GetChannelInfo()
        {
            return new NotificationChannelInfo
            {
                Id = "GachaNotf",
                Name = "GachaNotfName".Loc(),
                Description = "GachaNotfDesc".Loc()
            };
        }

        public virtual NotificationContent GetNotificationContent()
        {
            return new NotificationContent
            {
                Id = NotfId,
                Title = "GachaNotfTitle".Loc(),
                Message = "GachaNotfMessage".Loc(),
                ChannelInfo = GetChannelInfo()
            };
        }

        /// <summary>
        /// GetRewards and the service's reward lists cast this to List&lt;TReward&gt;, so it must
        /// be a List of that exact element type.
        /// </summary>
        public abstract IList Rewards { get; set; }

        public List<TReward> GetRewards<TReward>()
        {
            return (List<TReward>)Rewards;
        }

    }
}
