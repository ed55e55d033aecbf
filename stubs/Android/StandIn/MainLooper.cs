// Stand-in for Android's main looper: one thread that runs posted work in order. Work posted from
// it, and code that awaits on it, continues on it, as on Android's UI thread.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.StandIn
{
    public sealed class MainLooper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int busy;

        public MainLooper()
        {
            Context = new LooperSynchronizationContext(this);
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public SynchronizationContext Context { get; }

        public bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Called with an exception that escaped posted work; prints it unless replaced.</summary>
        public Action<Exception> UnhandledException { get; set; } = e => StandInDevice.Report("crash", e.ToString());

        public void Post(Action action)
        {
            Interlocked.Increment(ref busy);
            queue.Add(action);
        }

        /// <summary>Runs the function on the main thread and returns its result to the caller.</summary>
        public T Send<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                return func();
            }
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            return tcs.Task.GetAwaiter().GetResult();
        }

        public void Send(Action action) => Send(() =>
        {
            action();
            return 0;
        });

        /// <summary>True while posted work is queued or running.</summary>
        public bool IsBusy => Volatile.Read(ref busy) > 0;

        /// <summary>
        /// Waits until the queue has stayed empty for quietMs, or timeoutMs passes; returns
        /// whether it went quiet.
        /// </summary>
        public bool WaitIdle(int quietMs = 300, int timeoutMs = 10000)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < deadline)
            {
                if (IsBusy)
                {
                    quietSince = DateTime.UtcNow;
                }
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMs)
                {
                    return true;
                }
                Thread.Sleep(10);
            }
            return false;
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnhandledException?.Invoke(e);
                }
                finally
                {
                    Interlocked.Decrement(ref busy);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly MainLooper looper;

            public LooperSynchronizationContext(MainLooper looper)
            {
                this.looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Send(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
