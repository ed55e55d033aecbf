/*
 * Background WorkManager worker that decides whether to show the daily reward notification and
 * shows it. DoWork registers the app and Firebase services with the worker's context, then blocks
 * on ProcessAsync. ProcessAsync builds fresh settings of the generic type and registers a new
 * service through the utils class, replacing the published one. If that service says a
 * notification is due, it logs an analytics event, records the send time and posts the
 * notification taken from the settings. The concrete subclasses only choose the settings type.
 */
using System;
using System.Threading.Tasks;

using Android.Content;

using AndroidX.Work;

using XFCom.ObreRex.Services.Settings;

using Worker = AndroidX.Work.Worker;

namespace XFCom.ObreRex.XFAndroid.Services
{
    public abstract class BaseRewardWorker : Worker
    {
        public abstract Task ProcessAsync();

        protected BaseRewardWorker(Context context, WorkerParameters workerParams) : base(context, workerParams)
        {
        }
    }

    public abstract class BaseRewardWorker<TSettings> : BaseRewardWorker
        where TSettings : BaseDailyRewardsSettings, new()
    {
        private Context context;

        public BaseRewardWorker(Context context, WorkerParameters workerParams) : base(context, workerParams)
        {
            this.context = context;
        }

        public override ListenableWorker.Result DoWork()
        {
            XFComAndroidUtils.RegisterServices(context);
            XFComFirebaseAndroidUtils
                .RegisterFirebaseServices(true, false, true, (long)TimeSpan.FromHours(1).TotalSeconds);
            // Blocks the worker thread until processing ends; an exception from ProcessAsync comes
            // out of Wait wrapped in an AggregateException rather than as a failure result.
            ProcessAsync().Wait();

            // Reached only when ProcessAsync finishes, and success is reported whether or not a
            // notification was sent.
            return Result.InvokeSuccess();
        }

        public override async Task ProcessAsync()
        {
            var settings = new TSettings();
            AndroidDailyRewardService service = 
                XFComObreRexAndroidUtils.RegisterDailyRewardService(settings);

            if (!service.ShouldSendNotification)
                return;

            // Analytics errors are swallowed so that logging cannot stop the notification; the
            // language falls back to "unknown" when there is no i18n service or language code.
            try {
                var language = XFCommonUtils.I18n?.LanguageCode ?? "unknown";
                XFComFirebaseUtils.Analytics.LogEvent("gacha_notf", "lang", language);
            } catch (Exception) {

            }

            // The send time is stored before the notification is created, so it is kept even if
            // creating the notification fails.
            service.LastNotfTime = DateTimeOffset.Now;

            var notfContentInfo = settings.GetNotificationContent();
            await XFCommonUtils.Ui.CreateNotificationAsync(notfContentInfo);
        }
    }

    public class DefaultTorvivanRewardWorker : BaseRewardWorker<DefaultObreRexSettings>
    {
        public DefaultTorvivanRewardWorker(Context context, WorkerParameters workerParams)
            : base(context, workerParams)
        {
        }
    }

    public class DefaultTorvivanRemoteRewardWorker : BaseRewardWorker<DefaultObreRexRemoteSettings>
    {
        public DefaultTorvivanRemoteRewardWorker(Context context, WorkerParameters workerParams)
            : base(context, workerParams)
        {
        }
    }
}
