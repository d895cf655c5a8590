using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineFormAutoFillEditorControlContentView
    {
    }
}
