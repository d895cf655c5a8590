/*
 * Popup page whose base class is typed to FormViewerAddFormCommentViewModel; its own code only
 * loads its XAML.
 */
using Presentation.ViewModel.FormViewer;

using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.FormViewer
{
    public partial class FormViewerAddFormCommentPopupPage : BasePopupPage<FormViewerAddFormCommentViewModel>
    {
        public FormViewerAddFormCommentPopupPage()
        {
            // Creates the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
