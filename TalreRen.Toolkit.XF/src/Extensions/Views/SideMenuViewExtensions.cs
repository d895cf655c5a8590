/*
 * Turns a SideMenuView's StateChanged event into an observable of the new state; each subscription
 * attaches its own handler and disposing it detaches that handler.
 */
using System;
using System.Reactive.Linq;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Toolkit.XF.Extensions.Views
{
    public static class SideMenuViewExtensions
    {
        public static IObservable<SideMenuState> ObserveState(this Controls.SideMenuView sideMenuView)
        {
            return Observable.FromEventPattern<EventHandler<StateChangedEventArgs>, StateChangedEventArgs>(h => sideMenuView.StateChanged += h, h => sideMenuView.StateChanged -= h).Select(x => x.EventArgs.State);
        }
    }
}
