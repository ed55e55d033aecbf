/*
 * Declares the contract for a daily reward service: timestamps for unlocks and notifications,
 * unlocking rewards by index, and queries over all, locked and unlocked rewards, with the caller
 * choosing the reward type through a generic parameter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using XFCom.ObreRex;
using XFCom.Services;

namespace XFCom.ObreRex.Services {
    public interface IDailyRewardService {
        DateTimeOffset? LastUnlockTime { get; set; }

        DateTimeOffset? NextUnlockTime { get; set; }

        DateTimeOffset FirstRun { get; set; }

        void UnlockReward(int index);

        void UnlockRewards(IEnumerable<int> indices);

        bool CanGetReward { get; }

        void DebugReset();

        DateTimeOffset? LastNotfTime { get; set; }

        string NextUnlockTimeCountdown { get; }

        List<TReward> GetAllRewards<TReward>();

        List<TReward> GetLockedRewards<TReward>();

        List<TReward> GetUnlockedRewards<TReward>();

        bool ShouldSendNotification { get; }

        Task DebugProcessingWorker();

        /// <summary>
        /// Unlike the void overload, this one returns the reward at the given index typed as
        /// TReward.
        /// </summary>
        TReward UnlockReward<TReward>(int index);

        List<int> UnlockedIndices { get; }

        bool IsFirstTime { get; }

        bool UnlockedAll { get; }

        int TotalRewards { get; }

        DateTimeOffset SetUnlockTimestamps();
    }
}
