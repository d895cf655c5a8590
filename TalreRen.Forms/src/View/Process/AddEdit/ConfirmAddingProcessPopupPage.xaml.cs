/*
 * Popup page whose layout comes from XAML compiled at build time, bound to
 * ConfirmAddingProcessViewModel through the generic base page.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Process.AddEdit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Process.AddEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmAddingProcessPopupPage : BasePopupPage<ConfirmAddingProcessViewModel>
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the page's XAML; without it the
        /// popup shows nothing.
        /// </summary>
        public ConfirmAddingProcessPopupPage() => InitializeComponent();
    }
}
