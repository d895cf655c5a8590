/*
 * Places a new web view in WebViewContainer the first time this view gets a parent. Once the web
 * view's WebviewDelegate and the ViewModel are both non-null, it builds a wrapper through
 * ExternalEditorFormAutoFillEditorControlWebViewWrapperFactory and awaits its InitAsync.
 * Everything it creates is collected in _disposables, so DeInitControl (or Dispose) tears down the
 * subscription and the wrapper. Teardown also removes the web view from the container on the main
 * thread.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.FormViewer.AutoFill.Control.ExternalEditor;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.ExternalEditor
{
    public partial class ExternalFormAutoFillEditorControlContentView :
        BaseContentView<ExternalFormAutoFillEditorControlViewModel>
    {
        #region Private members

        /// <summary>
        /// Holds everything InitControl creates; it is null before the first setup and after
        /// DeInitControl.
        /// </summary>
        private CompositeDisposable _disposables;
        
        private ExternalEditorFormAutoFillEditorControlWebViewWrapper _wrapper;
        private FormAutoFillEditorWebView _formViewerWebView;

        /// <summary>
        /// Once true, InitControl returns at once, so later parent changes do not build a second
        /// web view.
        /// </summary>
        private bool _isSetup;

        #endregion

        #region Constructor
        
        public ExternalFormAutoFillEditorControlContentView()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Called without a null check when the delegate and ViewModel first become available, so
        /// it has to be assigned before then.
        /// </summary>
        public Func<ExternalFormAutoFillEditorControlViewModel, IFormAutoFillEditorWebViewDelegate,
            ExternalEditorFormAutoFillEditorControlWebViewWrapper>
            ExternalEditorFormAutoFillEditorControlWebViewWrapperFactory { get; set; }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            
            // A null Parent means the view was detached, so only attaching leads to setup.
            if (Parent != null)
            {
                InitControl();
            }
        }
        
        public void Dispose()
        {
            DeInitControl();
        }

        #region Inits & Dipose

        private void InitControl()
        {
            if (_isSetup)
            {
                return;
            }

            // Any earlier set of disposables is released before a fresh set replaces it.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            InitWebView()
                .DisposeWith(_disposables);

            _isSetup = true;
        }

        public void DeInitControl()
        {
            _disposables?.Dispose();
            _disposables = null;
        }

        #region Web View
        
        private IDisposable InitWebView()
        {            
            var compositeDisposable = new CompositeDisposable();

            _formViewerWebView = new FormAutoFillEditorWebView();
            WebViewContainer.Children.Clear();
            WebViewContainer.Children.Add(_formViewerWebView);

            // The field is cleared at once, but the removal from the container is posted to the
            // main thread, because teardown can start from another thread.
            Disposable.Create(() =>
            {
                var webView = _formViewerWebView;
                _formViewerWebView = null;

                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    // The view is only removed if it is still a child of this container. A view
                    // that was already moved elsewhere stays where it is.
                    if (webView?.Parent == WebViewContainer)
                    {
                        WebViewContainer.Children.Remove(webView);
                    }
                });
            })
                .DisposeWith(compositeDisposable);
            
            // CombineLatest waits until both values exist, and Take(1) builds the wrapper only
            // once. A later ViewModel or delegate change does not create another wrapper.
            _formViewerWebView
                .WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(
                    this.WhenAnyValue(x => x.ViewModel),
                    (d, m) => new
                    {
                        Delegate = d,
                        Model = m
                    })
                .Where(d => d.Delegate != null && d.Model != null)
                .Take(1)
                .Subscribe(async x =>
                {                       
                    // The wrapper joins the same composite, so disposing the value returned by
                    // InitWebView also disposes the wrapper.
                    _wrapper = ExternalEditorFormAutoFillEditorControlWebViewWrapperFactory(x.Model, x.Delegate)
                        .DisposeWith(compositeDisposable);

                    await _wrapper.InitAsync();                        
                })
                .DisposeWith(compositeDisposable);

            return compositeDisposable;
        }
        
        #endregion
        
        #endregion
    }    
}
