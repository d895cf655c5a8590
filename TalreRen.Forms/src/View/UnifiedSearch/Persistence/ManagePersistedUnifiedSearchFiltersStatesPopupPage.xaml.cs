/*
 * Code-behind for a popup page that only builds its XAML layout, while the generic base class ties
 * it to its view model type.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Persistence
{
    public partial class ManagePersistedUnifiedSearchFiltersStatesPopupPage : BasePopupPage<Presentation.ViewModel.UnifiedSearch.Persistence.ManagePersistedUnifiedSearchFiltersStatesViewModel>
    {
        public ManagePersistedUnifiedSearchFiltersStatesPopupPage()
        {
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
