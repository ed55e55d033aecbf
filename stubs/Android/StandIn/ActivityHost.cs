// Not part of Android's API: starts an activity as Android would (create, set its intent, OnCreate on
// the main looper).
using System;
using Android.App;
using Android.Content;

namespace Android.StandIn
{
    public static class ActivityHost
    {
        public static Activity Start(Type activityType, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Intent = intent ?? activity.Intent;
            StandInDevice.MainLooper.Send(() => activity.PerformCreate(null));
            return activity;
        }
    }
}
