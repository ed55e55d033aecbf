/*
 * Tracks a daily reward schedule whose state lives in Xamarin.Essentials Preferences. Timestamps
 * are stored as Unix seconds (0 means unset) and read back in local time. Unlocked rewards are
 * kept as a comma-separated list of indices into settings.Rewards. SetUnlockTimestamps records an
 * unlock and moves NextUnlockTime to the start of the next reset range, which CanGetReward checks.
 * ShouldSendNotification combines CanGetReward with an hour window and the reset range of the last
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XFCom.ObreRex.Services.Settings;
using Xamarin.Essentials;

namespace XFCom.ObreRex.Services
{
    public abstract class BaseDailyRewardService : IDailyRewardService
    {
        /// <summary>
        /// DebugReset removes each of these five keys, so a new key must be added there as well.
        /// </summary>
        private const string LastUnlockedTimeKey = "ObreRexLastUnlock";
        private const string NextUnlockedTimeKey = "ObreRexNextUnlock";
        private const string UnlockedIndicesKey = "ObreRexUnlocked";
        private const string LastNotfTimeKey = "ObreRexLastNotf";
        private const string FirstRunTimeKey = "ObreRexFirstRunTime";

        protected readonly BaseDailyRewardsSettings settings;


        public BaseDailyRewardService(BaseDailyRewardsSettings settings)
        {
            this.settings = settings;
        }

        //-------------------
        // Debug
        //-------------------

        
        public abstract Task DebugProcessingWorker();

        //-------------------
        // Values
        //-------------------

        
        public virtual DateTimeOffset FirstRun
        {
            // On the first read with nothing stored, the getter assigns now through the setter,
            // which persists it, so later reads return that same moment.
            get => GetFromPref(FirstRunTimeKey) ?? (FirstRun = DateTimeOffset.Now);
            set => SetPref(FirstRunTimeKey, value);
        }

        public virtual DateTimeOffset? LastUnlockTime
        {
            get => GetFromPref(LastUnlockedTimeKey);
            set => SetPref(LastUnlockedTimeKey, value);
        }

        public virtual DateTimeOffset? NextUnlockTime
        {
            get => GetFromPref(NextUnlockedTimeKey);
            set => SetPref(NextUnlockedTimeKey, value);
        }

        public virtual DateTimeOffset? LastNotfTime
        {
            get => GetFromPref(LastNotfTimeKey);
            set => SetPref(LastNotfTimeKey, value);
        }


        public virtual bool ShouldSendNotification
        {
            get
            {
                if (!CanGetReward) return false;
                var now = DateTimeOffset.Now;

                var hour = now.Hour;

                // Both bounds are inclusive on the hour, so with the defaults 9 and 20 any time
                // from 09:00 to 20:59 passes.
                if (hour < settings.MinHourNotf 
                    || hour > settings.MaxHourNotf)
                    return false;

                var lastNotfTime = LastNotfTime;
                if (!lastNotfTime.HasValue)
                {
                    // With no earlier notification, the first one waits until 24 hours after
                    // FirstRun.
                    if ((now - FirstRun).TotalHours < 24)
                        return false;

                    return true;
                }
                
                var resets = settings.ResetHours;
                var lastNotifRangeIdx = GetNumRange(resets, lastNotfTime.Value.Hour);
                var currRangeIdx = GetNumRange(resets, hour);


                // A notification is due when the current hour lies in a different reset range than
                // the hour of the last one, or a day after it. With resets 6, 12, 18, hours 7 and 11
                // share range 1, but 7 and 13 do not; one reset hour makes a single range.
                return lastNotifRangeIdx != currRangeIdx || (now - lastNotfTime.Value).TotalHours >= 24;
            }
        }


        public virtual bool CanGetReward
        {
            // An unset NextUnlockTime counts as available, so a reward can be claimed before
            // SetUnlockTimestamps has ever run.
            get => !UnlockedAll && (!NextUnlockTime.HasValue || DateTimeOffset.Now >= NextUnlockTime.Value);
        }


        public virtual bool UnlockedAll
        {
            get => UnlockedIndices.Count >= settings.Rewards.Count;
        }

        public virtual List<int> UnlockedIndices
        {
            get
            {
                // Splitting an empty stored string yields one empty entry, which the check below
                // maps to an empty list; a stored "0,3" gives [0, 3].
                var entryStrings = Preferences.Get(UnlockedIndicesKey, "")
                    .Split(',');

                if (entryStrings.Length == 0 ||
                    (entryStrings.Length == 1 && entryStrings[0].Length == 0))
                    return new List<int>();

                return entryStrings.Select(q => int.Parse(q)).ToList();
            }
            protected set => Preferences.Set(UnlockedIndicesKey, string.Join(",", value));
        }


        public virtual bool IsFirstTime 
        {
            get => UnlockedIndices.Count == 0;
        }
        

        public string NextUnlockTimeCountdown
        {
            get
            {
                var nextTime = NextUnlockTime;
                if (!nextTime.HasValue)
                    return "00:00:00";

                var diff = nextTime.Value - DateTimeOffset.Now;

                if (diff.TotalSeconds <= 0)
                    return "00:00:00";

                // Formats the remaining time as two-digit parts, so 1 h 5 min 9 s becomes
                // "01:05:09".
                return $"{diff.Hours:00}:{diff.Minutes:00}:{diff.Seconds:00}";
            }
        }


        public virtual int TotalRewards => settings.Rewards.Count;


        //-------------------
        // Functions
        //-------------------


        private void SetPref(string key, DateTimeOffset? time)
        {
            // A null value is written as 0, which GetFromValue turns back into null. Any fraction
            // of a second is dropped.
            Preferences.Set(key, time?.ToUnixTimeSeconds() ?? 0);
        }

        private DateTimeOffset? GetFromPref(string key)
        {
            return GetFromValue(Preferences.Get(key, 0L));
        }

        private DateTimeOffset? GetFromValue(long unixS)
        {
            if (unixS == 0)
                return null;

            // Converting to local time makes the .Hour comparisons against ResetHours and the
            // notification window use the device's local hour.
            return DateTimeOffset.FromUnixTimeSeconds(unixS).ToLocalTime();
        }


        public virtual List<TReward> GetUnlockedRewards<TReward>()
        {
            var rewardList = settings.Rewards;
            // Results follow the stored index order. Each element is cast to TReward.
            return UnlockedIndices.Select(q => (TReward)rewardList[q])
                .ToList();
        }

        public virtual List<TReward> GetLockedRewards<TReward>()
        {
            var rewards = settings.Rewards;
            var unlocked = new HashSet<int>(UnlockedIndices);

            // The indexed Where overload keeps only the positions that are absent from the
            // unlocked set.
            return ((List<TReward>)rewards).Where((_, i) => !unlocked.Contains(i))
                .ToList();
        }

        public List<TReward> GetAllRewards<TReward>()
        {
            // The 'as' cast returns null when the list's runtime type is not List<TReward>.
            return settings.Rewards as List<TReward>;
        }


        public virtual void UnlockReward(int index)
        {
            UnlockRewards(new int[] { index });
        }

        public virtual TReward UnlockReward<TReward>(int index)
        {
            UnlockReward(index);
            return (TReward)settings.Rewards[index];
        }


        public virtual void UnlockRewards(IEnumerable<int> indices)
        {
            // Starting from the stored indices lets new ones merge in and duplicates drop out. The
            // saved order is then whatever order the HashSet enumerates.
            var indicesHash = new HashSet<int>(UnlockedIndices);

            foreach (var index in indices)
            {
                indicesHash.Add(index);
            }
            UnlockedIndices = indicesHash.ToList();
        }

        public virtual DateTimeOffset SetUnlockTimestamps()
        {
            var now = DateTimeOffset.Now;
            
            LastUnlockTime = now;

            var startTime = now;

            var rangeValues = settings.ResetHours;
            var startRange = GetNumRange(rangeValues, startTime.Hour);
            var currRange = startRange;

            // Steps forward an hour at a time until the hour falls in a new reset range. At 13:40
            // with resets 6, 12, 18 this stops at 18:40 and then truncates to 18:00. One reset hour
            // (or none) makes a single range, so the step stops at that hour, or a day on.
            while (currRange == startRange)
            {
                startTime = startTime.AddHours(1);
                currRange = GetNumRange(rangeValues, startTime.Hour);
                // Worked example with resets 6, 12, 18 at 22:30: hours 23 through 5 all stay in
                // range 0, and 06:30 falls in range 1, so the next unlock becomes 06:00 the
                // following day.
                if (rangeValues.Contains(startTime.Hour) || startTime >= now.AddDays(1))
                    break;
            }

            // Subtracting minutes and seconds leaves the exact hour boundary. Sub-second ticks are
            // kept.
            startTime = startTime.AddMinutes(-startTime.Minute)
                .AddSeconds(-startTime.Second);

            NextUnlockTime = startTime;

            return startTime;
        }

        /// <summary>
        /// Once this runs, the next read of FirstRun stores a fresh first-run time.
        /// </summary>
        public void DebugReset()
        {
            //Date Times.
            Preferences.Remove(LastUnlockedTimeKey);
            Preferences.Remove(NextUnlockedTimeKey);

            //General prefs,
            Preferences.Remove(UnlockedIndicesKey);
            Preferences.Remove(LastNotfTimeKey);

            Preferences.Remove(FirstRunTimeKey);
        }



        /// <summary>
        /// Returns the index of the first boundary above the value. Values at or past the last
        /// boundary wrap to 0, which joins the overnight hours with those before the first
        /// boundary. With resets 6, 12, 18, hour 3 gives 0, hour 7 gives 1, hour 13 gives 2 and
        /// hour 20 gives 0. An empty array always gives 0.
        /// </summary>
        private int GetNumRange(int[] ranges, int value)
        {
            for (var i = 0; i < ranges.Length; i++)
            {
                if (value < ranges[i])
                    return i;
            }

            return 0;
        }
    }
}
