/*
 * Declares a popup page for UserPickerViewModel whose constructor only loads its XAML layout.
 */
using Presentation.ViewModel.Picker.User;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Picker.User;

public partial class UserPickerPopupPage : BasePopupPage<UserPickerViewModel>
{
    public UserPickerPopupPage()
    {
        InitializeComponent();
    }
}
