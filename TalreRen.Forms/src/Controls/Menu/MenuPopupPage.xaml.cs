/*
 * Popup page that dismisses itself: its command removes this page from the popup navigation, and
 * its compiled XAML is loaded in the constructor.
 */
#region Using Directives

using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;

#endregion

namespace TalreRen.Forms.Controls.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPopupPage : BasePopupPage
    {
        #region - Constructors -

        public MenuPopupPage()
        {
            // Set before InitializeComponent, so this get-only property already holds the command
            // when the XAML loads; it has no setter to change later.
            DismissPopupCommand = new AsyncCommand(() => PopupNavigation.RemovePageAsync(this));

            InitializeComponent();
        }

        #endregion

        #region - Properties -

        public ICommand DismissPopupCommand { get; }

        #endregion
    }
}
