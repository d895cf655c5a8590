/*
 * Code-behind for a popup page bound to ItemProfilePickerViewModel through BasePopupPage; its only
 * logic builds the page from its XAML.
 */
using Presentation.ViewModel.Picker.Item.Profile;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Extensions;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Markup;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Essentials;
using ReactiveUI.Fody.Helpers;

namespace TalreRen.Forms.View.Picker.Item.Profile
{
    public partial class ItemProfileGroupedPickerPopupPage : BasePopupPage<ItemProfilePickerViewModel>
    {
        public ItemProfileGroupedPickerPopupPage()
        {
            // InitializeComponent loads the XAML layout, so without it the page has no content.
            InitializeComponent();
        }
    }
}
