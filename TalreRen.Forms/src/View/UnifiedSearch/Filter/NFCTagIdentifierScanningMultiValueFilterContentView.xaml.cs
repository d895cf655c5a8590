/*
 * Xamarin.Forms content view whose base class is typed with the NFC tag identifier scanning
 * multi-value filter view model.
 */
using Presentation.ViewModel.UnifiedSearch.Filter;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    public partial class NFCTagIdentifierScanningMultiValueFilterContentView
        : BaseContentView<NFCTagIdentifierScanningMultiValueFilterViewModel>
    {
        public NFCTagIdentifierScanningMultiValueFilterContentView()
        {
            // Loads the paired XAML layout; its named elements exist only after this call.
            InitializeComponent();
        }
    }
}
