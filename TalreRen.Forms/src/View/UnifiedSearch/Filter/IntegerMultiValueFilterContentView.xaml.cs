using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    /// <summary>
    /// The content view for a unified search filter that holds
    /// several integer values, entered as chips.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntegerMultiValueFilterContentView : BaseContentView<IntegerMultiValueFilterViewModel>
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public IntegerMultiValueFilterContentView()
        {
            // Builds the chip input from the XAML; chip text is converted to integers and bound to
            // the view model's Values list, with the filter's Name as placeholder.
            InitializeComponent();
        }
    }
}
