/*
 * Wraps the Community Toolkit side menu to raise a typed StateChanged event whenever its State
 * bindable property changes, carrying the new state.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Toolkit.XF.Controls
{
    public class SideMenuView : Xamarin.CommunityToolkit.UI.Views.SideMenuView
    {
        public event EventHandler<StateChangedEventArgs> StateChanged;

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base call comes first, so ordinary PropertyChanged subscribers see the change
            // before StateChanged fires.
            base.OnPropertyChanged(propertyName);

            if (propertyName == StateProperty.PropertyName)
            {
                StateChanged?.Invoke(this, new StateChangedEventArgs(State));
            }
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Captured once in the constructor, so handlers read the state from the moment of the
        /// change.
        /// </summary>
        private readonly SideMenuState _state;

        public StateChangedEventArgs(SideMenuState sideMenuState)
        {
            _state = sideMenuState;
        }

        public SideMenuState State => _state;
    }
}
