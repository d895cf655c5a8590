/*
 * Xamarin.Forms content view typed to StaticSingleStringValueFilterViewModel through its generic
 * BaseContentView base, with its layout defined in the paired XAML.
 */
using Presentation.ViewModel;
using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    public partial class StaticSingleStringValueFilterContentView : BaseContentView<StaticSingleStringValueFilterViewModel>
    {
        public StaticSingleStringValueFilterContentView()
        {
            // Loads the paired XAML layout, so named elements from the markup are null until this
            // call runs.
            InitializeComponent();
        }
    }
}
