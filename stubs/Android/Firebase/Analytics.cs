// Stand-in for Firebase Analytics: a logged event is printed as "[analytics] name key=value".
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        public static FirebaseAnalytics GetInstance(Context context) => new FirebaseAnalytics();

        public void LogEvent(string name, Bundle parameters) => StandInDevice.Report("analytics", $"{name} {parameters}".Trim());
    }
}
