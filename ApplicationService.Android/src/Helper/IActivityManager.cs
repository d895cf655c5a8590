/*
 * Exposes streams of created and destroyed activities, plus the current activity, to navigation
 * code.
 */
using System;
using Android.App;

namespace ApplicationService.Android.Helper
{
	public interface IActivityManager
	{
        IObservable<Activity> CreatedActivities { get; }

        IObservable<Activity> DestroyedActivities { get; }

		Activity CurrentActivity { get; }
	}
}
