/*
 * Popup page whose generic base takes ChangeItemControllerViewModel; its constructor only loads
 * the paired XAML layout.
 */
using Presentation.ViewModel.ItemController;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.ItemController
{
    public partial class ChangeItemControllerPopupPage : BasePopupPage<ChangeItemControllerViewModel>
    {
        public ChangeItemControllerPopupPage()
            => InitializeComponent();
    }
}
