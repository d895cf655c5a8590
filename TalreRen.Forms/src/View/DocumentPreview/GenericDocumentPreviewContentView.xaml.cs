/*
 * Declares a XAML-compiled content view tied to DocumentPreviewViewModel through BaseContentView;
 * its behaviour comes from its markup and base class, and the code-behind only builds the
 * component tree.
 */
using System.Reactive.Disposables;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using Presentation.UI.Generic.Contract.ImageViewer;
using Presentation.ViewModel.DocumentPreview;
using TalreRen.Forms.View.Base;
using System.Reactive;
using Presentation.UI.Generic.ImageViewer;

using Common.Contract.Logger;

using Syncfusion.SfPdfViewer.XForms;

using System.Reactive.Linq;
using TalreRen.Forms.Extensions;

using ReactiveUI;

using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Forms.Controls.WebView;

namespace TalreRen.Forms.View.DocumentPreview {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericDocumentPreviewContentView : BaseContentView<DocumentPreviewViewModel> 
    {
        public GenericDocumentPreviewContentView()
        {
            // Builds the children declared in XAML, so it must run before anything touches a named
            // element.
            InitializeComponent();
        }
    }
}
