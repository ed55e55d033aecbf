/*
 * Base classes for callbacks that, as Java.Lang.Object subclasses, can be passed to Android APIs;
 * subclasses complete the stored TaskCompletionSource so callers can await the callback's result
 * as a Task.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Java.Lang;

namespace XFCom.XFAndroid
{
    public abstract class DefaultCallback<T> : Java.Lang.Object
    {
        protected TaskCompletionSource<T> tcs;

        public DefaultCallback(TaskCompletionSource<T> tcs) => this.tcs = tcs;
    }

    public abstract class DefaultCallback<T, TParent> : DefaultCallback<T>
    {
        protected TParent parent;

        protected DefaultCallback(TaskCompletionSource<T> tcs, TParent parent) : base(tcs) => this.parent = parent;
    }
}
