// Stand-in for Xamarin.Essentials.MainThread: work goes to the stand-in device's main looper,
// and runs inline when the caller is already on it.
using System;
using System.Threading.Tasks;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => StandInDevice.MainLooper.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                StandInDevice.MainLooper.Post(action);
            }
        }

        public static Task InvokeOnMainThreadAsync(Action action) => InvokeOnMainThreadAsync(() =>
        {
            action();
            return Task.FromResult(0);
        });

        public static Task InvokeOnMainThreadAsync(Func<Task> func) => InvokeOnMainThreadAsync(async () =>
        {
            await func();
            return 0;
        });

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => InvokeOnMainThreadAsync(() => Task.FromResult(func()));

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> func)
        {
            if (IsMainThread)
            {
                return func();
            }
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            StandInDevice.MainLooper.Post(async () =>
            {
                try
                {
                    tcs.SetResult(await func());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task;
        }
    }
}
