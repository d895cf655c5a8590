/*
 * Code-behind for a XAML content view whose base class is typed to EnumMultiValueFilterViewModel.
 */
using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.UnifiedSearch.Filter;

public partial class EnumMultiValueFilterContentView : BaseContentView<EnumMultiValueFilterViewModel>
{
    public EnumMultiValueFilterContentView()
    {
        // Loads the paired XAML markup, so its named elements exist only after this call.
        InitializeComponent();
    }
}
