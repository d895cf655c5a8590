using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Xamarin.Forms;
using Presentation.ViewModel;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
    }
}
