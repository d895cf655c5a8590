/*
 * Code-behind for a popup page whose base class is typed with EditProcessViewModel.
 */
using Presentation.ViewModel.Process.AddEdit;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Process.AddEdit
{
    public partial class EditProcessPopupPage : BasePopupPage<EditProcessViewModel>
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the page's XAML.
        /// </summary>
        public EditProcessPopupPage() { InitializeComponent(); }
    }
}
