/*
 * Exposes the push, pop and pop-to-root events of a navigation page as one stream of their event
 * arguments. Each subscription attaches a handler to all three events and detaches them when
 * disposed, and the merged stream delivers events in the order they are raised.
 */
using System;
using Xamarin.Forms;
using System.Reactive.Linq;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class NavigationPageExtensions
    {
        public static IObservable<NavigationEventArgs> NavigationStackChanged(this NavigationPage navigationPage)
        {
            var pushed = Observable
                .FromEventPattern<NavigationEventArgs>(
                    h => navigationPage.Pushed += h,
                    h => navigationPage.Pushed -= h)
                    .Select(x => x.EventArgs);

            var popped = Observable
                .FromEventPattern<NavigationEventArgs>(
                    h => navigationPage.Popped += h,
                    h => navigationPage.Popped -= h)
                    .Select(x => x.EventArgs);

            var poppedToRoot = Observable
                .FromEventPattern<NavigationEventArgs>(
                    h => navigationPage.PoppedToRoot += h,
                    h => navigationPage.PoppedToRoot -= h)
                    .Select(x => x.EventArgs);

            return pushed.Merge(popped).Merge(poppedToRoot);
        }
    }
}
