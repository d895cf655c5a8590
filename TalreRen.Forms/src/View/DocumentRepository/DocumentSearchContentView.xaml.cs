/*
 * Loads the XAML-declared layout for a view whose base class is parameterized with the document
 * repository view model.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.DocumentRepository
{
    public partial class DocumentSearchContentView : TalreRen.Forms.View.Base.BaseContentView<Presentation.ViewModel.DocumentRepository.DocumentRepositoryViewModel>
    {
        public DocumentSearchContentView()
        {
            // Builds the controls declared in the XAML, which otherwise never appear.
            InitializeComponent();
        }
    }
}
