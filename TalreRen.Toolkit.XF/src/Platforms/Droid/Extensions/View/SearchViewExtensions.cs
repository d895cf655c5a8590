/*
 * Turns SearchView query-text focus changes into an observable of bool, for both the AndroidX
 * AppCompat and the platform SearchView.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View
{
    public static class SearchViewExtensions
    {
        private class FocusObserver : Java.Lang.Object, global::Android.Views.View.IOnFocusChangeListener
        {
            private readonly IObserver<bool> _focusObserver;

            public FocusObserver(IObserver<bool> focusObserver)
            {
                _focusObserver = focusObserver;
            }

            public void OnFocusChange(global::Android.Views.View v, bool hasFocus)
            {
                _focusObserver?.OnNext(hasFocus);
            }
        }

        public static IObservable<bool> FocusObservable(this SearchView searchView)
        {
            // Setting the listener replaces any earlier one, so a second call stops the first
            // observable's updates; the subject never completes.
            var subject = new Subject<bool>();
            searchView.SetOnQueryTextFocusChangeListener(new FocusObserver(subject));
            // StartWith reads HasFocus now, at call time, so every subscriber first gets that
            // stored value rather than the focus at subscription time.
            return subject.AsObservable().StartWith(searchView.HasFocus);
        }
        
        public static IObservable<bool> FocusObservable(this global::Android.Widget.SearchView searchView)
        {
            var subject = new Subject<bool>();
            searchView.SetOnQueryTextFocusChangeListener(new FocusObserver(subject));
            return subject.AsObservable().StartWith(searchView.HasFocus);
        }
    }
}
