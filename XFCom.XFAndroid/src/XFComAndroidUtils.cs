/*
 * Stores static references to the Android context passed at startup and registers Android-only
 * services with Xamarin.Forms' DependencyService.
 */
using System.Reflection;
using Android.App;
using Android.Content;
using XFCom.XFAndroid.Services;
using Xamarin.Forms;

namespace XFCom
{
    public static class XFComAndroidUtils
    {
        public static Context Context { get; private set; }
        public static Activity Activity { get; private set; }
        public static Assembly DroidAssembly { get; private set; }

        public static void RegisterServices(Context ctx)
        {
            Context = ctx;

            // Activity is set only when the context is an Activity; otherwise it keeps its
            // previous value, which is null if it was never set.
            if (ctx is Activity activity)
            {
                Activity = activity;
            }

            DroidAssembly = ctx.GetType().Assembly;

            // Android Only Services
            DependencyService.RegisterSingleton(new AndroidUiService());
        }
    }
}
