/*
 * Popup page built on BasePopupPage with ChangeItemAssigneeViewModel as its type argument, its
 * XAML compiled at build time.
 */
using Presentation.ViewModel.ItemAssign;

namespace TalreRen.Forms.View.ItemAssign
{
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ChangeItemAssigneePopupPage : global::TalreRen.Forms.View.Base.BasePopupPage<ChangeItemAssigneeViewModel>
    {
		
		public ChangeItemAssigneePopupPage ()
		{
			// Builds the controls declared in the page's XAML, so none of them exist before this
			// call.
			InitializeComponent ();
		}
    }
}
