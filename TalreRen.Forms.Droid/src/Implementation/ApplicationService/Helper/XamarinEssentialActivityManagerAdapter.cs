/*
 * Implements IActivityManager over Xamarin.Essentials' Platform.CurrentActivity; the created and
 * destroyed streams use Observable.Never, so subscribers get no items and no completion.
 */
using System;
using Android.App;
using ApplicationService.Android.Helper;
using Common.Contract.Logger;
using Xamarin.Essentials;

namespace TalreRen.Forms.Droid.Implementation.ApplicationService.Helper
{
    public class XamarinEssentialActivityManagerAdapter : IActivityManager
    {
        public IObservable<Activity> CreatedActivities => System.Reactive.Linq.Observable.Never<Activity>();

        public IObservable<Activity> DestroyedActivities => System.Reactive.Linq.Observable.Never<Activity>();

        public Activity CurrentActivity => Platform.CurrentActivity;
    }
}
