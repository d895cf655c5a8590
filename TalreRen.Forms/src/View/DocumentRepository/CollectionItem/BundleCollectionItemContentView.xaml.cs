using Presentation.ViewModel.DocumentRepository;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.DocumentRepository.CollectionItem
{
    /// <summary>
    /// Represents the bundle collection item View.
    /// </summary>
    public partial class BundleCollectionItemContentView : BaseContentView<BundleViewModel>
    {
        /// <summary>
        /// Initializes an instance of the <see cref="BundleCollectionItemContentView"/> class.
        /// </summary>
        public BundleCollectionItemContentView()
        {
            // Loads the XAML layout, whose compiled bindings expect a BundleViewModel context; any
            // code touching the card's elements must follow this call.
            this.InitializeComponent();
        }
    }
}
