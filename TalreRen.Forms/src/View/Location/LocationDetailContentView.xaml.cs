/*
 * Content view for location details, typed by its generic base to LocationDetailViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Location;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Location
{
    public partial class LocationDetailContentView : BaseContentView<LocationDetailViewModel>
    {
        public LocationDetailContentView()
        {
            // Builds the child elements declared in the paired XAML file; without this call the
            // view stays empty.
            InitializeComponent();
        }
    }
}
