using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
    }
}
