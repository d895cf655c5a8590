/*
 * Content view for a form comment collection item, with its layout in companion XAML and its base
 * class typed to FormCommentViewModel.
 */
using TalreRen.Forms.Controls.Comment;
using Presentation.ViewModel.Common;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Form;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.CollectionItem {
    public partial class FormCommentCollectionItemContentView : BaseContentView<FormCommentViewModel> {
        public FormCommentCollectionItemContentView() {
            // Loads the companion XAML layout; controls declared there exist only after this call.
            this.InitializeComponent();
        }
    }
}
