/*
 * Builds the document list preview page with the base close-button-only option off, optionally
 * assigning a view model after the XAML loads.
 */
#nullable disable
namespace TalreRen.Forms.View.LinkField.Add.Document;

using System.Reactive.Disposables;
using Presentation.ViewModel.LinkField.Add.Document;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

public partial class LinkDocumentListPreviewContentPage
{
    public LinkDocumentListPreviewContentPage()
        : this( false )
    {
    }

    public LinkDocumentListPreviewContentPage( LinkDocumentListPreviewViewModel viewModel )
        : this()
    {
        // Set only after the chained constructors have run InitializeComponent, so the page's XAML
        // elements already exist.
        ViewModel = viewModel;
    }

    private LinkDocumentListPreviewContentPage( bool addCloseButtonOnly ) : base( addCloseButtonOnly )
    {
        InitializeComponent();
    }
}
