// Stands in for Xamarin.CommunityToolkit's SideMenuView and SideMenuState: a layout over its
// children that tells which side menu is open.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum SideMenuState
    {
        NoSideMenu,
        LeftSideMenu,
        RightSideMenu
    }

    public class SideMenuView : Grid
    {
        public static readonly BindableProperty StateProperty =
            BindableProperty.Create(nameof(State), typeof(SideMenuState), typeof(SideMenuView), SideMenuState.NoSideMenu, BindingMode.TwoWay);

        public SideMenuState State
        {
            get => (SideMenuState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }
    }
}
