/*
 * Wires the daily reward feature on Android. RegisterDailyReward builds settings and creates the
 * service, publishing it in the shared static slot and the Xamarin.Forms DependencyService. It
 * then stores the worker type for debug runs and schedules an hourly periodic worker. Each worker
 * run calls RegisterDailyRewardService again, which replaces the published instance. The two
 * public shortcuts choose the default or the remote settings and worker pair.
 */
using System;

using Android.Content;

using Xamarin.Forms;

using AndroidX.Work;
using XFCom.ObreRex.Services;
using XFCom.ObreRex.XFAndroid.Services;
using XFCom.ObreRex.Services.Settings;

namespace XFCom.ObreRex.XFAndroid
{
    public static class XFComObreRexAndroidUtils
    {
        public static IDailyRewardService RegisterDailyReward<TSettings, TWorker>()
            where TSettings : BaseDailyRewardsSettings, new()
            where TWorker : BaseRewardWorker<TSettings>
        {
            var settings = new TSettings();
            var service = RegisterDailyRewardService(settings);

            // Set after RegisterDailyRewardService, so it overrides any worker type carried over
            // from an earlier service.
            service.workerType = typeof(TWorker);
            RegisterDailyRewardWorker<TSettings, TWorker> (settings);

            return service;
        }

        internal static AndroidDailyRewardService RegisterDailyRewardService<TSettings>(TSettings settings)
            where TSettings : BaseDailyRewardsSettings, new()
        {
            AndroidDailyRewardService service = new AndroidDailyRewardService(settings);
            // A worker run re-registers the service; the worker type stays so DebugProcessingWorker still works.
            service.workerType = (XFComObreRexUtils.DailyRewardService as AndroidDailyRewardService)?.workerType;

            XFComObreRexUtils.DailyRewardService = service;
            // Registered both as the concrete type and as the interface, so either lookup returns
            // this same instance.
            DependencyService.RegisterSingleton(service);
            DependencyService.RegisterSingleton<IDailyRewardService>(service);

            return service;
        }

        internal static void RegisterDailyRewardWorker<TSettings, TWorker>(TSettings settings)
            where TSettings : BaseDailyRewardsSettings, new()
            where TWorker : BaseRewardWorker<TSettings>
        {
            // One-hour period that runs only when the battery is not low; WorkManager may delay a
            // run until that constraint holds.
            PeriodicWorkRequest hourlyRequest = PeriodicWorkRequest
                .Builder.From<TWorker>(TimeSpan.FromHours(1))
                .SetConstraints(
                    new Constraints
                        .Builder()
                        .SetRequiresBatteryNotLow(true)
                        .Build())
                .Build();

            // Under Keep, if work named "RewardNotf" already exists, this request is dropped and
            // the existing schedule stays. Calling this again therefore neither resets the hourly
            // timer nor swaps in a different worker type.
            WorkManager
                .GetInstance(XFComAndroidUtils.Context)
                .EnqueueUniquePeriodicWork("RewardNotf", ExistingPeriodicWorkPolicy.Keep, hourlyRequest);
        }

        public static void RegisterObreRexReward()
        {
            RegisterDailyReward<DefaultObreRexSettings, DefaultTorvivanRewardWorker>();
        }

        public static void RegisterObreRexRemoteReward()
        {
            RegisterDailyReward<DefaultObreRexRemoteSettings, DefaultTorvivanRemoteRewardWorker>();

        }
    }
}
