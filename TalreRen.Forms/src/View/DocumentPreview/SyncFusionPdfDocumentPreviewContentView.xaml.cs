/*
 * Shows a PDF in a read-only Syncfusion SfPdfViewer, loading the stream produced by the view
 * model's AsyncDocumentLoader. InitUi wires the loader and the viewer's DocumentLoaded and
 * PasswordErrorOccurred events into subscriptions owned by the supplied disposables. Load
 * failures, viewer exceptions and password errors all go through HandleRenderingException.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using Presentation.ViewModel.DocumentPreview;
using TalreRen.Forms.View.Base;
using System.Reactive;

using Common.Contract.Logger;

using Syncfusion.SfPdfViewer.XForms;

using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.IO;
using TalreRen.Forms.Extensions;

using ReactiveUI;

using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Forms.View.DocumentPreview {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncFusionPdfDocumentPreviewContentView : BaseContentView<DocumentPreviewViewModel>, IDisposable
    {
        private readonly ILogger _logger;

        public SyncFusionPdfDocumentPreviewContentView(
            ILogger logger
            )
        {
            InitializeComponent();
            // Runs right after InitializeComponent because it configures the PdfViewer element
            // created there.
            CustomizePdfViewer();
            _logger = logger;

        }



        protected override void InitUi( CompositeDisposable disposables )
        {
            base.InitUi( disposables );


            // Each new loader value starts a deferred load, and Switch drops any earlier load
            // still in flight when the loader changes.
            this.WhenAnyValue( x => x.ViewModel.AsyncDocumentLoader )
                .Select( l => Observable.Defer( () => l?.Invoke()?.ToObservable() ?? Observable.Return<Stream>( null ) )
                    .ObserveOn( RxApp.MainThreadScheduler )
                    .Catch<Stream, Exception>( e =>
                    {
                        // Errors are caught for each load separately, so one failed document does
                        // not end the outer subscription and later loaders still run.
                        HandleRenderingException( e );
                        return Observable.Empty<Stream>();
                    } ) )
                .Switch()
                .ObserveOn( RxApp.MainThreadScheduler )
                .Subscribe( stream =>
                {
                    try
                    {
                        // Runs on the main thread because of the ObserveOn above.
                        PdfViewer.LoadDocument( stream );
                    }
                    catch ( Exception e )
                    {
                        HandleRenderingException( e );
                    }
                } )
                .DisposeWith( disposables );


            Observable.FromEventPattern<DocumentLoadedEventHandler, EventArgs>(
            h => PdfViewer.DocumentLoaded += h,
            h => PdfViewer.DocumentLoaded -= h )
            .Subscribe( _ =>
            {
                _logger.Debug( $"Document Loaded" );

            } )
            .DisposeWith( disposables );

            Observable.FromEventPattern<EventHandler<PasswordErrorOccurredEventArgs>, PasswordErrorOccurredEventArgs>(
                   h => PdfViewer.PasswordErrorOccurred += h,
                   h => PdfViewer.PasswordErrorOccurred -= h )
                   .Subscribe( x =>
                   {
                       // Password errors are reported as rendering failures that carry the event's
                       // title and description.
                       HandleRenderingException( new Exception( $"Password Error Occurred: {x.EventArgs.Title}\n{x.EventArgs.Description}" ) );
                   } )

                   .DisposeWith( disposables );











        }






        public void Dispose()
        {
            // Only unloads the viewer; the subscriptions are released through the disposables
            // passed to InitUi.
            PdfViewer.Unload();
        }




        private void CustomizePdfViewer()
        {

            PdfViewer.IsTextSelectionEnabled = false;
            PdfViewer.EnableDocumentLinkAnnotation = false;
            PdfViewer.EnableFormFilling = false;
            PdfViewer.AnnotationSettings.Flatten = true;
            PdfViewer.AnnotationSettings.IsLocked = true;
            // Casting -1 sets every bit of the flags enum, combining all constraint values.
            PdfViewer.AnnotationSettings.Constraints = unchecked( ( AnnotationConstraints ) ( -1 ) );


            PdfViewer.DisableAnnotationToolbar();
        }




        private void HandleRenderingException( Exception e )
        {
            _logger.Error( e.ToString() );
            // Skips forwarding when no view model is set, but the error is still logged.
            ViewModel?.RenderingExceptionObserver.OnNext( e );
        }














    }
}
