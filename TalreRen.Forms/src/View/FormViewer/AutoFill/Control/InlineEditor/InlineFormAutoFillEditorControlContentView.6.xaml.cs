/*
 * Code-behind for the inline auto-fill editor control, tied to its editor view model type through
 * the generic base view.
 */
namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor {
    public partial class InlineFormAutoFillEditorControlContentView : Base.BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel> {
        public InlineFormAutoFillEditorControlContentView() {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
