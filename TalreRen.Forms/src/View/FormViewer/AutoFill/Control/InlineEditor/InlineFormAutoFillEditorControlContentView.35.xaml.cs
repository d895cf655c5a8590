/*
 * Code-behind for a Xamarin.Forms content view whose generic base takes
 * InlineFormAutoFillEditorControlViewModel as its type argument; the constructor only loads the
 * XAML.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        public InlineFormAutoFillEditorControlContentView()
        {
            // Builds the controls declared in the paired XAML markup; without this call the view
            // would show none of them.
            InitializeComponent();
        }
    }
}
