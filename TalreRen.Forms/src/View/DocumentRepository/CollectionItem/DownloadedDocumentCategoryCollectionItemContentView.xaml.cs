/*
 * Content view typed to DownloadedDocumentCategoryViewModel through its generic base class, with
 * its layout loaded from the paired XAML when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.DocumentRepository;

using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.DocumentRepository.CollectionItem
{
    public partial class DownloadedDocumentCategoryCollectionItemContentView : BaseContentView<DownloadedDocumentCategoryViewModel>
    {
        #region - Construction -

        public DownloadedDocumentCategoryCollectionItemContentView()
        {
            // Builds the elements declared in the XAML; named elements are unavailable until this
            // call completes.
            InitializeComponent();
        }

        #endregion
    }
}
