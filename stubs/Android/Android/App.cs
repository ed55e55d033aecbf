// Stand-in for Android.App: Activity's lifecycle members and the application context.
using Android.Content;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        // Lets ActivityHost run the protected OnCreate.
        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>
        /// Only reports. Unlike Android, no activity is finished.
        /// </summary>
        public virtual void FinishAffinity() => StandInDevice.Report("activity", "finished " + GetType().Name);
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        public override Context ApplicationContext => this;
    }

    public class Service : Context
    {
    }
}
