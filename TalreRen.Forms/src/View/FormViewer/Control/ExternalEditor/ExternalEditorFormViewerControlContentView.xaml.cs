/*
 * Hosts a form-viewer web view for the external editor control and rebuilds it on request. When
 * the view gets a parent, InitControl subscribes to the view model's ReloadFormViewer stream. Each
 * emission, starting with one at once, disposes the previous web view and builds a new one through
 * InitWebView. Once the new web view's delegate and the view model both exist, a wrapper is
 * created from the injected factory and initialised. Setup also switches the Android soft input
 * mode to Resize, and DeInitControl, which Dispose calls, restores the saved mode and disposes
 * every subscription.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.Base;
using Presentation.UI.Generic.Contract.FormViewer;
using Presentation.UI.Generic.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AndroidApplication = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application;
using WindowSoftInputModeAdjust = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;

namespace TalreRen.Forms.View.FormViewer.Control.ExternalEditor
{
    public partial class ExternalEditorFormViewerControlContentView :
        BaseContentView<ExternalEditorFormViewerControlViewModel>,
        IFormViewerControlView,
        IDisposable
    {
        /// <summary>
        /// Holds the subscriptions made by InitControl; it is recreated on setup and disposed and
        /// cleared by DeInitControl.
        /// </summary>
        private CompositeDisposable? _disposables;
        private FormViewerWebView _formViewerWebView = null!;
        /// <summary>
        /// Set once InitControl finishes, so later parent changes skip setup.
        /// </summary>
        private bool _isSetup;
        private ExternalEditorFormViewerControlWebViewWrapper _wrapper = null!;
        /// <summary>
        /// Mode in effect before switching to Resize; it stays null until InitControl runs, which
        /// lets DeInitControl skip the restore.
        /// </summary>
        private WindowSoftInputModeAdjust? _originalWindowSoftInputModeAdjust;

        public event EventHandler? IsInteractedWith;

        public ExternalEditorFormViewerControlContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before a web view delegate appears, because InitWebView calls it
        /// without a null check.
        /// </summary>
        public Func<ExternalEditorFormViewerControlViewModel, IFormViewerWebViewDelegate,
                ExternalEditorFormViewerControlWebViewWrapper>
            ExternalEditorFormViewerControlWebViewWrapperFactory
        { get; set; } = null!;

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Throttle emits only after camera info has stayed unchanged for 150 ms, and Skip(1)
            // drops the first settled value, so the starting camera state is not reported as an
            // interaction.
            this.WhenAnyValue(x => x.ViewModel.CameraInfo)
                .WhereNotNull()
                .Throttle(TimeSpan.FromMilliseconds(150))
                .Skip(1)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    IsInteractedWith?.Invoke(this, EventArgs.Empty);
                })
                .DisposeWith(disposables);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Only gaining a parent starts setup; losing one tears nothing down.
            if (Parent != null)
            {
                InitControl();
            }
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

            // Holds the disposables of the current web view, so each reload replaces them.
            var webviewSerialDisposable = new SerialDisposable().DisposeWith(_disposables);

            // StartWith loads the first web view at once, before any reload is requested.
            this.WhenAnyObservable(x => x.ViewModel.ReloadFormViewer)
                .StartWith(Unit.Default)
                .Subscribe(_ =>
                {
                    // Disposing first clears the field and queues removal of the old web view
                    // before InitWebView creates the replacement.
                    webviewSerialDisposable.Disposable?.Dispose();
                    webviewSerialDisposable.Disposable = InitWebView();
                })
                .DisposeWith(_disposables);

            // The saved mode lets DeInitControl restore it; Resize shrinks the window when the
            // soft keyboard opens.
            _originalWindowSoftInputModeAdjust = AndroidApplication.GetWindowSoftInputModeAdjust(Application.Current
                .On<Xamarin.Forms.PlatformConfiguration.Android>());
            AndroidApplication.UseWindowSoftInputModeAdjust(Application.Current
                    .On<Xamarin.Forms.PlatformConfiguration.Android>(),
                WindowSoftInputModeAdjust.Resize);
            _isSetup = true;
        }

        public void DeInitControl()
        {
            if (_originalWindowSoftInputModeAdjust != null)
            {
                AndroidApplication.UseWindowSoftInputModeAdjust(Application.Current
                        .On<Xamarin.Forms.PlatformConfiguration.Android>(),
                    _originalWindowSoftInputModeAdjust.Value);
            }

            _disposables?.Dispose();
            _disposables = null;
        }

        private IDisposable InitWebView()
        {
            var compositeDisposable = new CompositeDisposable();

            _formViewerWebView = new FormViewerWebView();

            // Leaves the new web view as the container's only child.
            WebViewContainer.Children.Clear();
            WebViewContainer.Children.Add(_formViewerWebView);

            Disposable.Create(() =>
            {
                var webView = _formViewerWebView;
                _formViewerWebView = null!;

                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    // Removal runs on the main thread and is skipped if the web view has already
                    // left the container, for example after a newer one cleared it.
                    if (webView?.Parent == WebViewContainer)
                        WebViewContainer.Children.Remove(webView);
                });
            }).DisposeWith(compositeDisposable);

            _formViewerWebView
                .WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(this.WhenAnyValue(x => x.ViewModel))
                .Where(d => d.Item1 != null! && d.Item2 != null!)
                .Take(1)
                .Subscribe(async x =>
                {
                    _wrapper = ExternalEditorFormViewerControlWebViewWrapperFactory(x.Item2, x.Item1)
                        .DisposeWith(compositeDisposable);
                    await _wrapper.InitAsync();
                })
                .DisposeWith(compositeDisposable);

            return compositeDisposable;
        }
    }
}
