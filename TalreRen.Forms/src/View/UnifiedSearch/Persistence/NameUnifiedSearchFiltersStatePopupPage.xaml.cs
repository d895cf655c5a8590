/*
 * Popup page whose base class is typed to the filters-state view model; its constructor only loads
 * the markup-defined layout.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Persistence;
namespace TalreRen.Forms.View.UnifiedSearch.Persistence
{
    public partial class NameUnifiedSearchFiltersStatePopupPage : BasePopupPage<NameUnifiedSearchFiltersStateViewModel>
    {
        public NameUnifiedSearchFiltersStatePopupPage()
        {
            // Builds the controls declared in the XAML file; without this call the popup has no
            // content.
            InitializeComponent();
        }
    }
}
