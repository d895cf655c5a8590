// Stands in for ReactiveUI.Events' observables of Android views: view.Events().Click and the like.
using System;
using System.Reactive.Linq;

namespace Android.Views
{
    public static partial class EventExtensions
    {
        public static ReactiveUI.Events.RxViewEvents Events(this View item) => new ReactiveUI.Events.RxViewEvents(item);
    }
}

namespace ReactiveUI.Events
{
    public partial class RxViewEvents
    {
        private readonly Android.Views.View _data;

        public RxViewEvents(Android.Views.View data)
        {
            _data = data;
        }

        public IObservable<EventArgs> Click =>
            Observable.FromEventPattern<EventHandler, EventArgs>(h => _data.Click += h, h => _data.Click -= h).Select(e => e.EventArgs);

        public IObservable<Android.Views.View.FocusChangeEventArgs> FocusChange =>
            Observable.FromEventPattern<EventHandler<Android.Views.View.FocusChangeEventArgs>, Android.Views.View.FocusChangeEventArgs>(h => _data.FocusChange += h, h => _data.FocusChange -= h).Select(e => e.EventArgs);
    }
}
