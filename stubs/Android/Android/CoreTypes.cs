// Stand-in for Android's base types (Java.Lang.Object, Context, Activity, Bundle). They are
// partial: the other stand-in files add the members that the app calls.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.App
{
    public partial class Activity : Android.Content.Context
    {
    }
}
