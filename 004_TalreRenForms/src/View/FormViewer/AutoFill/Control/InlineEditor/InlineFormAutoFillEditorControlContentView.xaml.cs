namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
    using Xamarin.Forms.Xaml;


    public partial class InlineFormAutoFillEditorControlContentView
    {
        public InlineFormAutoFillEditorControlContentView()
        {
            // Builds the XAML tree; named controls stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
