/*
 * Code-behind for a XAML page compiled at build time; the constructor only loads the layout
 * declared in XAML.
 */
using Presentation.ViewModel.LinkField.ViewEdit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewEditProcessLinkContentPage
    {
        public ViewEditProcessLinkContentPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
