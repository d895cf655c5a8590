/*
 * Code-behind for a build-time-compiled XAML page whose constructor only builds its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Finder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcessFinderBackdropContentPage
    {
        public ProcessFinderBackdropContentPage()
        {
            // Builds the XAML-declared elements; any code added later must run after this call.
            InitializeComponent();
        }
    }
}
