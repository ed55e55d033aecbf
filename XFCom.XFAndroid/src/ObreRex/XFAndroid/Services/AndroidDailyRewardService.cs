/*
 * Android daily-reward service that can run the reward worker once on demand: it builds a one-time
 * WorkManager request for the stored worker type and enqueues it with the app context, returning
 * without waiting for the work to run.
 */
using System;
using System.Threading.Tasks;

using AndroidX.Work;

using XFCom.ObreRex.XFAndroid.Services;

using XFCom.ObreRex.Services;
using XFCom.ObreRex.Services.Settings;

namespace XFCom.ObreRex.XFAndroid.Services
{
    public class AndroidDailyRewardService : BaseDailyRewardService
    {
        /// <summary>
        /// Set by the registration helpers, and passed as is to the one-time request builder.
        /// </summary>
        internal Type workerType;

        public AndroidDailyRewardService(BaseDailyRewardsSettings settings) : base(settings)
        {

        }

        public override async Task DebugProcessingWorker()
        {
            OneTimeWorkRequest req =
                new OneTimeWorkRequest.Builder(workerType)
                    .Build();
            WorkManager
                .GetInstance(XFComAndroidUtils.Context)
                .Enqueue(req);

            await Task.CompletedTask;
        }
    }
}
