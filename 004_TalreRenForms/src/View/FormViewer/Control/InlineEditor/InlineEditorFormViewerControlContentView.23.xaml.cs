using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    [XamlFilePath("View/FormViewer/Control/InlineEditor/InlineEditorFormViewerControlContentView.xaml")]
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
    }
}
