/*
 * Holds one shared instance that publishes Android activities as they are created and destroyed,
 * and keeps the current activity. Code in the same assembly pushes into the two subjects and sets
 * CurrentActivity, while other code only subscribes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Subjects;
using Android.App;

namespace ApplicationService.Android.Helper;

public class ActivityManager : IActivityManager
{
    /// <summary>
    /// These subjects are hot, so a subscriber gets only the activities pushed after it subscribes.
    /// </summary>
    internal readonly Subject<global::Android.App.Activity> _createdActivitiesObservable;
    internal readonly Subject<global::Android.App.Activity> _destroyedActivitiesObservable;

    public IObservable<global::Android.App.Activity> CreatedActivities => _createdActivitiesObservable;

    public IObservable<global::Android.App.Activity> DestroyedActivities => _destroyedActivitiesObservable;

    private ActivityManager()
    {
        _createdActivitiesObservable = new Subject<global::Android.App.Activity>();
        _destroyedActivitiesObservable = new Subject<global::Android.App.Activity>();
    }

    private static ActivityManager? _instance;
    public static ActivityManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ActivityManager();
            }
            return _instance;
        }
    }
    public global::Android.App.Activity? CurrentActivity { get; internal set; }
}
