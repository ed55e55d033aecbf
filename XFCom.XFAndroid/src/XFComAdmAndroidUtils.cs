/*
 * Sets up Android ads at startup. The Mobile Ads SDK is initialized only when banner ads are
 * requested, and each supplied ad unit id gets its service, stored on XFComAdmUtils and registered
 * with DependencyService.
 */
using Android.Gms.Ads;    
using XFCom.Adm.XFAndroid.Services;
using XFCom.Services;
using Xamarin.Forms;

namespace XFCom
{
    public static class XFComAdmAndroidUtils
    {
        public static void RegisterAndroidAds(bool hasBannerAd = false, string openAdUnitId = null, string interstitialId = null)
        {
            if (hasBannerAd)
            {
                MobileAds.Initialize(XFComAndroidUtils.Context.ApplicationContext);
            }

            // A null id skips this service entirely and leaves both registries untouched.
            if(openAdUnitId != null)
            {
                var adService = new AndroidAppOpenAdService(openAdUnitId);

                // Storing one instance in both places lets direct and DependencyService callers
                // share it.
                XFComAdmUtils.AppOpenAdService = adService;
                DependencyService.RegisterSingleton<IAppOpenAdService>(adService);
            }

            if(interstitialId != null)
            {
                var adService = new AndroidIntersititialAdService(interstitialId);

                XFComAdmUtils.IntersititialAdService = adService;
                DependencyService.RegisterSingleton<XFCom.Adm.Services.IIntersititialAdService>(adService);
            }
        }
    }
}
