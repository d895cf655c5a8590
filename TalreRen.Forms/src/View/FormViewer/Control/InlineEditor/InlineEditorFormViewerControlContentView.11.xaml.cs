using System.Reactive.Linq;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView: BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
    }
}
