// Stand-in for AndroidX.Work (WorkManager): one-time work runs at once on a worker thread; unique periodic
// work runs at its interval on a timer, and all of it runs now on RunDueWork (the `jobs` command).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.StandIn;

namespace AndroidX.Work
{
    public class WorkerParameters : Java.Lang.Object
    {
    }

    public abstract class ListenableWorker : Java.Lang.Object
    {
        public class Result : Java.Lang.Object
        {
            readonly string name;

            Result(string name)
            {
                this.name = name;
            }

            public static Result InvokeSuccess() => new Result("success");

            public override string ToString() => name;
        }
    }

    public abstract class Worker : ListenableWorker
    {
        /// <summary>
        /// Context and parameters are discarded here, where Android's worker keeps them for its
        /// ApplicationContext and input data.
        /// </summary>
        protected Worker(Context context, WorkerParameters workerParams)
        {
        }

        public abstract Result DoWork();
    }

    public class Constraints : Java.Lang.Object
    {
        public bool RequiresBatteryNotLow { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly Constraints constraints = new Constraints();

            public Builder SetRequiresBatteryNotLow(bool value)
            {
                constraints.RequiresBatteryNotLow = value;
                return this;
            }

            public Constraints Build() => constraints;
        }
    }

    public abstract class WorkRequest : Java.Lang.Object
    {
        public Type WorkerType { get; protected set; }
        public Constraints Constraints { get; protected set; }
    }

    public class OneTimeWorkRequest : WorkRequest
    {
        public class Builder : Java.Lang.Object
        {
            readonly OneTimeWorkRequest request = new OneTimeWorkRequest();

            public Builder(Type workerType)
            {
                request.WorkerType = workerType;
            }

            public OneTimeWorkRequest Build() => request;
        }
    }

    public class PeriodicWorkRequest : WorkRequest
    {
        public TimeSpan Interval { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly PeriodicWorkRequest request = new PeriodicWorkRequest();

            public static Builder From<T>(TimeSpan interval) where T : Worker
            {
                var builder = new Builder();
                builder.request.WorkerType = typeof(T);
                builder.request.Interval = interval;
                return builder;
            }

            public Builder SetConstraints(Constraints constraints)
            {
                request.Constraints = constraints;
                return this;
            }

            public PeriodicWorkRequest Build() => request;
        }
    }

    public enum ExistingPeriodicWorkPolicy
    {
        Keep,
        Replace,
    }

    public class WorkManager : Java.Lang.Object
    {
        static readonly Dictionary<string, (PeriodicWorkRequest request, Timer timer)> periodic = new Dictionary<string, (PeriodicWorkRequest, Timer)>();
        static Context appContext;

        public static WorkManager GetInstance(Context context)
        {
            appContext = context.ApplicationContext;
            return new WorkManager();
        }

        public void Enqueue(WorkRequest request)
        {
            StandInDevice.Report("work", "enqueued " + request.WorkerType.Name);
            // Runs right away on the thread pool, with no constraints, backoff or retry as
            // WorkManager applies.
            Task.Run(() => Run(request.WorkerType));
        }

        public void EnqueueUniquePeriodicWork(string name, ExistingPeriodicWorkPolicy policy, PeriodicWorkRequest request)
        {
            lock (periodic)
            {
                if (periodic.TryGetValue(name, out var old))
                {
                    if (policy == ExistingPeriodicWorkPolicy.Keep)
                    {
                        return;
                    }
                    old.timer.Dispose();
                }
                // Constraints are ignored and the interval is used as given, while WorkManager
                // raises a periodic interval below 15 minutes to 15 minutes.
                var timer = new Timer(_ => Run(request.WorkerType), null, request.Interval, request.Interval);
                periodic[name] = (request, timer);
            }
            StandInDevice.Report("work", $"scheduled {name}: {request.WorkerType.Name} every {request.Interval}");
        }

        // Runs every enqueued periodic work now and waits for it, as when the job scheduler is told to.
        public static void RunDueWork()
        {
            List<Type> types;
            lock (periodic)
            {
                types = new List<Type>();
                foreach (var entry in periodic.Values)
                {
                    types.Add(entry.request.WorkerType);
                }
            }
            foreach (var type in types)
            {
                Task.Run(() => Run(type)).Wait();
            }
        }

        static void Run(Type workerType)
        {
            try
            {
                var worker = (Worker)Activator.CreateInstance(workerType, appContext, new WorkerParameters());
                StandInDevice.Report("work", $"{workerType.Name}: {worker.DoWork()}");
            }
            catch (Exception e)
            {
                StandInDevice.Report("work", $"{workerType.Name} failed: {e.GetBaseException().Message}");
            }
        }
    }
}
