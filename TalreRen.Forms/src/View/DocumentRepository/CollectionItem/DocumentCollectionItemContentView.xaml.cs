/*
 * Xamarin.Forms content view for one document item, typed on DocumentViewModel, with a bindable
 * ShowFullPath switch.
 */
using Presentation.ViewModel.DocumentRepository;

using TalreRen.Forms.View.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.DocumentRepository.CollectionItem
{
    public partial class DocumentCollectionItemContentView : BaseContentView<DocumentViewModel>
    {
        public DocumentCollectionItemContentView()
        {
            // Loads the XAML-defined layout.
            InitializeComponent();
        }

        public bool ShowFullPath
        {
            get => (bool)GetValue(ShowFullPathProperty); set => SetValue(ShowFullPathProperty, value);
        }

        /// <summary>
        /// Registered as a BindableProperty so XAML and bindings can set ShowFullPath; it reads
        /// false until set.
        /// </summary>
        public static readonly BindableProperty ShowFullPathProperty = BindableProperty.Create(nameof(ShowFullPath), typeof(bool), typeof(DocumentCollectionItemContentView), false);
    }
}
