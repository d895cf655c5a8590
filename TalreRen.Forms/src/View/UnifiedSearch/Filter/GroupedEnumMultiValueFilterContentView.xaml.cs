/*
 * Code-behind for a XAML content view, tied to the grouped enum multi-value filter view model
 * through its generic base type.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    public partial class GroupedEnumMultiValueFilterContentView :
        BaseContentView<Presentation.ViewModel.UnifiedSearch.Filter.GroupedEnumMultiValueFilterViewModel>
    {
        public GroupedEnumMultiValueFilterContentView()
        {
            // Builds the XAML-declared layout, so named controls from the markup are unset until
            // this call returns.
            InitializeComponent();
        }
    }
}
