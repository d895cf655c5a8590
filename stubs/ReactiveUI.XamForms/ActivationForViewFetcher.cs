// Stands in for ReactiveUI.XamForms' activation of Xamarin.Forms views, so WhenActivated works on
// them: a page is active while it appears, a cell likewise, and a view while it sits in a parent.
// ReactiveUI 20 no longer picks this package up by itself; Xamarin.Forms.Headless.Init registers it.
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) =>
            typeof(Page).IsAssignableFrom(view) || typeof(View).IsAssignableFrom(view) || typeof(Cell).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view) =>
            view switch
            {
                Page page => Appearing(h => page.Appearing += h, h => page.Appearing -= h, h => page.Disappearing += h, h => page.Disappearing -= h),
                Cell cell => Appearing(h => cell.Appearing += h, h => cell.Appearing -= h, h => cell.Disappearing += h, h => cell.Disappearing -= h),
                Element element => Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(h => element.PropertyChanged += h, h => element.PropertyChanged -= h)
                    .Where(e => e.EventArgs.PropertyName == nameof(Element.Parent))
                    .Select(_ => element.Parent != null)
                    .StartWith(element.Parent != null)
                    .DistinctUntilChanged(),
                _ => Observable.Return(false)
            };

        private static IObservable<bool> Appearing(Action<EventHandler> addAppearing, Action<EventHandler> removeAppearing, Action<EventHandler> addDisappearing, Action<EventHandler> removeDisappearing) =>
            Observable.FromEventPattern(addAppearing, removeAppearing).Select(_ => true)
                .Merge(Observable.FromEventPattern(addDisappearing, removeDisappearing).Select(_ => false))
                .DistinctUntilChanged();
    }
}
