// Stand-in for Android.Views: the base View (what it shows is described in text) and the window.
using Android.Content;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        // What the view shows, printed by the stand-in screen.
        public virtual string StandInDescription => GetType().Name;
    }

    public enum SoftInput
    {
        AdjustResize = 0x10,
    }

    public class Window
    {
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }
}
