/*
 * Creates Android Firebase service objects for analytics, messaging and remote config, each only
 * when its flag is true, and publishes each object in two places: the matching static
 * XFComFirebaseUtils property and the Xamarin.Forms DependencyService as a singleton. Both lookups
 * therefore return the same instance.
 */
using System.Collections.Generic;
using XFCom.XFFirebase.Services;
using XFCom.XFFirebase.XFAndroid.Services;
using Xamarin.Forms;

namespace XFCom
{
    /// <summary>
    /// A disabled flag leaves that service's XFComFirebaseUtils property unchanged.
    /// </summary>
    public static class XFComFirebaseAndroidUtils
    {
        // 注册Android Firebase服务
        public static void RegisterFirebaseServices(
            bool analytics = true,
            bool message = true,
            bool remoteConfig = true,
            long remoteConfigFetchInterval = 3600,
            Dictionary<string, string> remoteConfigDefaults = null)
        {
            // 注册分析服务
            if (analytics)
            {
                IFirebaseAnlService analyticsService = new AndroidFirebaseAnlService();
                XFComFirebaseUtils.Analytics = analyticsService;
                // Registering the object already stored in XFComFirebaseUtils.Analytics keeps both
                // lookup paths pointing at one shared instance.
                DependencyService.RegisterSingleton(analyticsService);
            }

            // 注册消息服务
            if (message)
            {
                IFirebaseMessageService messageService = new AndroidFirebaseMessageService();
                XFComFirebaseUtils.Message = messageService;
                DependencyService.RegisterSingleton(messageService);
            }

            // 注册远程配置服务
            if (remoteConfig)
            {
                IFirebaseRemoteConfigService configService = new AndroidFirebaseRemoteConfigService();
                XFComFirebaseUtils.Config = configService;
                // Initialize is called before DependencyService registration, so code that
                // resolves the service there gets it only after Initialize has run;
                // remoteConfigDefaults may be null when the caller omits it.
                configService.Initialize(remoteConfigFetchInterval, remoteConfigDefaults);
                DependencyService.RegisterSingleton(configService);
            }
        }
    }
}
