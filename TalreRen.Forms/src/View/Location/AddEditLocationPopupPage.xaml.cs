/*
 * Code-behind for a page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Location
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditLocationPopupPage
    {
        public AddEditLocationPopupPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
