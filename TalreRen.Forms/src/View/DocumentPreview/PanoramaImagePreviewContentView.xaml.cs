/*
 * Hosts a panorama image viewer web view as this view's content and connects it to the view model
 * through a wrapper built by a factory. Setup starts when the view gets a parent and runs once
 * behind a flag. Every subscription and cleanup action goes into one CompositeDisposable.
 * Disposing it removes the web view on the main thread and disposes the wrapper.
 */
using System;
using System.Linq;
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
using System.IO;
using TalreRen.Forms.Extensions;

using ReactiveUI;

using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Forms.Controls.WebView;

namespace TalreRen.Forms.View.DocumentPreview {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanoramaImagePreviewContentView : BaseContentView<DocumentPreviewViewModel> 
    {
        private PanoramaImageViewerWebView? _panoramaImageViewerWebView;
        /// <summary>
        /// Owns everything InitWebView returns; InitControl replaces it and DeInitControl nulls it.
        /// </summary>
        private CompositeDisposable? _disposables;
        private PanoramaImageViewerWebViewWrapper? _wrapper;



        /// <summary>
        /// Must be assigned before the web view's delegate and the view model are both available,
        /// because InitWebView calls it without a null check.
        /// </summary>
        public Func<DocumentPreviewViewModel,IPanoramaImageViewerWebViewDelegate,PanoramaImageViewerWebViewWrapper> PanoramaImageViewerWebViewWrapperFactory { get; internal set; }

        private bool _isSetup;

        public PanoramaImagePreviewContentView()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Setup happens only on attach; a null parent does not tear anything down.
            if ( Parent != null )
                InitControl();
            
        }

        public void Dispose()
        {
            DeInitControl();
        }

        private void InitControl()
        {
            // Stops a second web view from being created when the parent changes again.
            if ( _isSetup )
                return;

            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            InitWebView()
                .DisposeWith( _disposables );

            _isSetup = true;

        }


        public void DeInitControl()
        {
            _disposables?.Dispose();
            _disposables = null;
        }

        private IDisposable InitWebView()
        {
            var compositeDisposable = new CompositeDisposable();
            _panoramaImageViewerWebView = new();

            Content = _panoramaImageViewerWebView;

            // Captures and clears the field first, then clears Content on the main thread only if
            // the captured view is still this view's child.
            Disposable.Create( () =>
            {
                var webView = _panoramaImageViewerWebView;
                _panoramaImageViewerWebView = null;
                Dispatcher
                    .BeginInvokeOnMainThread( () =>
                    {
                        if ( webView?.Parent == this )
                            Content = null;
                    } );

            } )
                .DisposeWith( compositeDisposable );


            _panoramaImageViewerWebView
                .WhenAnyValue( x => x.WebviewDelegate )
                .CombineLatest(
                    this.WhenAnyValue( x => x.ViewModel ) )

                .Where( d =>
                d.Item1 != null
                && d.Item2 != null )

                .Take( 1 )
                .Subscribe( async x =>
                {
                    try
                    {

                        var (webViewDelegate, vm) = x;


                        // Adding the wrapper to the same composite disposes it together with the
                        // web view cleanup.
                        _wrapper = PanoramaImageViewerWebViewWrapperFactory( vm, webViewDelegate)
                            .DisposeWith( compositeDisposable );
                        // Awaited inside an async lambda, so InitWebView returns before the
                        // wrapper finishes initializing.
                        await _wrapper.InitAsync();
                    }
                    catch ( Exception )
                    {
                    }



                } )
                .DisposeWith( compositeDisposable );



            return compositeDisposable;
        }





    }
}
