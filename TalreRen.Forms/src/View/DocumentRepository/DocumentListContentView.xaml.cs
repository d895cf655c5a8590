/*
 * Code-behind for a Xamarin.Forms content view built from compiled XAML and typed to
 * DocumentRepositoryViewModel through its generic base class.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.DocumentRepository;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Forms.View.DocumentRepository.CollectionItem;

namespace TalreRen.Forms.View.DocumentRepository
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentListContentView : BaseContentView<DocumentRepositoryViewModel>
    {
        public DocumentListContentView()
        {
            // This builds the elements declared in XAML; they are not available before this call.
            InitializeComponent();
        }
    }
}
