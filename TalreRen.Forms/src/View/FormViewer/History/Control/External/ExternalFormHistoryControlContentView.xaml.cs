/*
 * Hosts a form-history web view inside WebViewContainer and rebuilds it whenever the view model
 * asks for a reload. Setup starts once the view is attached to a parent and creates the first web
 * view right away. For each web view, a wrapper is built from
 * ExternalFormHistoryViewerWebViewWrapperFactory once both the web view's delegate and the view
 * model are available, so the factory must be assigned before then. Separately, IsInteractedWith
 * is raised when the view model's camera info changes after its first settled value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.FormViewer.History.Control.External;
using Presentation.ViewModel.FormViewer.History.Control.External;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive.Linq;
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Forms.View.FormViewer.History.Control.External
{
    public partial class ExternalFormHistoryControlContentView : BaseContentView<ExternalFormHistoryControlViewModel>,
        IFormHistoryControlView
    {
        /// <summary>
        /// Holds the subscriptions made by InitControl. It is replaced at setup and nulled by
        /// DeInitControl.
        /// </summary>
        private CompositeDisposable        _disposables;
        private ExternalFormHistoryViewerWebViewWrapper _wrapper;
        private Controls.WebView.FormHistoryViewerWebView _formViewerWebView;
        /// <summary>
        /// Set once InitControl has run, so later parent changes return early instead of
        /// subscribing again.
        /// </summary>
        private bool                       _isSetup;

        public event EventHandler IsInteractedWith;

        public Func<ExternalFormHistoryControlViewModel, IFormHistoryViewerWebViewDelegate,
            ExternalFormHistoryViewerWebViewWrapper> ExternalFormHistoryViewerWebViewWrapperFactory { get; set; }

        public ExternalFormHistoryControlContentView()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Parent is null when the view is detached, so setup runs only on attach.
            if (Parent != null)
                InitControl();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Throttle emits a value only after 150 ms of quiet, and Skip(1) drops the first such
            // value. For example, changes at 0 and 50 ms yield one value at 200 ms, which is
            // skipped; a change at 500 ms then fires the event at 650 ms.
            this.WhenAnyValue(x => x.ViewModel.CameraInfo)
                .WhereNotNull()
                .Throttle(TimeSpan.FromMilliseconds(150))
                .Skip(1)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => { System.EventHandler interactedWith = IsInteractedWith; interactedWith?.Invoke(this, EventArgs.Empty); })
                .DisposeWith(disposables);
        }

        public void Dispose()
        {
            DeInitControl();
        }

        private void InitControl()
        {
            if (_isSetup)
                return;

            _disposables?.Dispose();
            _disposables = new CompositeDisposable();
            // Holds the current web view's disposables. Because it is disposed with _disposables,
            // tearing down the control also removes the current web view.
            SerialDisposable webviewSerialDisposable = new SerialDisposable().DisposeWith(_disposables);

            // StartWith builds the first web view immediately, and each ReloadFormViewer emission
            // replaces it with a new one.
            this.WhenAnyObservable(x => x.ViewModel.ReloadFormViewer)
                .StartWith(Unit.Default)
                .Subscribe(_ =>
                {
                    // Tears down the previous web view and its wrapper before the next one is
                    // created.
                    webviewSerialDisposable.Disposable?.Dispose();
                    webviewSerialDisposable.Disposable = InitWebView();
                })
                .DisposeWith(_disposables);

            _isSetup = true;
        }

        public void DeInitControl()
        {
            _disposables?.Dispose();
            _disposables = null;
        }

        private IDisposable InitWebView()
        {
            CompositeDisposable compositeDisposable = new CompositeDisposable();

            _formViewerWebView = new Controls.WebView.FormHistoryViewerWebView();
            WebViewContainer.Children.Clear();
            WebViewContainer.Children.Add(_formViewerWebView);
            // Removal is posted to the main thread and happens only if that web view is still in
            // the container.
            Disposable.Create(() =>
            {
                var webView = _formViewerWebView;
                _formViewerWebView = null;
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    if (webView?.Parent == WebViewContainer)
                        WebViewContainer.Children.Remove(webView);
                });
            }).DisposeWith(compositeDisposable);

            // Waits until the new web view exposes its delegate and a view model is set. Take(1)
            // then builds exactly one wrapper for this web view.
            _formViewerWebView
                .WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(this.WhenAnyValue(x => x.ViewModel))
                .Where(d => d.Item1 != null && d.Item2 != null)
                .Take(1)
                .Subscribe(async (x) =>
                {
                    var (webviewDelegate, viewmodel) = x;
                    // The wrapper shares this web view's lifetime and is disposed when the web
                    // view is replaced or the control is torn down.
                    _wrapper = ExternalFormHistoryViewerWebViewWrapperFactory(viewmodel, webviewDelegate).DisposeWith(compositeDisposable);
                    await _wrapper.InitAsync();
                })
                .DisposeWith(compositeDisposable);
            return compositeDisposable;
        }
    }
}
