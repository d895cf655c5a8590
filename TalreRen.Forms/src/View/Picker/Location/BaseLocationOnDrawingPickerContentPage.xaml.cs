/*
 * Hosts a plan viewer web view inside a location picker page and rebuilds it whenever the view
 * model's plan viewer control view model changes or that control view model signals a reload.
 * InitUi marks the view model shown, then on each signal disposes the previous web view setup
 * through a SerialDisposable and calls InitWebView. InitWebView places a fresh web view and waits
 * for its first delegate to build and initialize a wrapper. It then keeps the drawing padding in
 * step with the toolbar height. The wrapper field is shared with the padding method, which does
 * nothing until the wrapper reports it is initialized.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.Picker.Location;
using Presentation.ViewModel.PlanViewer.Control;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Picker.Location
{
    public partial class BaseLocationOnDrawingPickerContentPage : BaseContentPage<ILocationOnDrawingPickerViewModel>
    {
        /// <summary>
        /// Called when each new web view first exposes a delegate, so it must be assigned before
        /// the page builds a web view.
        /// </summary>
        public Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper> PlanViewerWebViewWrapperFactory { get; set; }
        private PlanViewerWebView? _planViewerWebView;
        private PlanViewerWebViewWrapper? _wrapper;

        public BaseLocationOnDrawingPickerContentPage()
        {
            InitializeComponent();
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // The selected values sheet, with its Set button, shows while the picker is shown.
            this.WhenAnyValue(x => x.ViewModel)
                .WhereNotNull()
                .Subscribe(vm => { vm.IsShown = true; })
                .DisposeWith(disposables);

            var webviewSerialDisposable = new SerialDisposable().DisposeWith(disposables);
            // StartWith lets CombineLatest emit as soon as a control view model is known, without
            // waiting for a first reload. Main-thread observation is needed because the handler
            // creates and replaces UI elements.
            this.WhenAnyObservable(x => x.ViewModel!.PlanViewerControlViewModel.ReloadPlanViewer).StartWith(System.Reactive.Unit.Default)
                .CombineLatest(this.WhenAnyValue(x => x.ViewModel!.PlanViewerControlViewModel), (_, planViewerControlViewModel) => planViewerControlViewModel)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(planViewerControlViewModel =>
                {
                    // The old web view, wrapper and subscriptions go first. With a null control
                    // view model, the container is only emptied.
                    webviewSerialDisposable.Disposable?.Dispose();
                    if (planViewerControlViewModel != null)
                    {
                        webviewSerialDisposable.Disposable = InitWebView(planViewerControlViewModel);
                    }
                }).DisposeWith(disposables);
        }

        private IDisposable InitWebView(PlanViewerControlViewModel planViewerControlViewModel)
        {
            var disposables = new CompositeDisposable();

            _planViewerWebView = new PlanViewerWebView();
            WebViewContainer.Content = _planViewerWebView;
            WebViewContainer.BindingContext = planViewerControlViewModel;

            // The field is cleared at once, but removal is posted to the main thread. It happens
            // only if this web view is still the container's child, so a newer web view is never
            // removed.
            Disposable
                .Create(() =>
                {
                    var webView = _planViewerWebView;
                    _planViewerWebView = null;
                    Dispatcher.BeginInvokeOnMainThread(() =>
                    {
                        if (webView?.Parent == WebViewContainer)
                        {
                            WebViewContainer.Content = null;
                        }
                    });
                })
                .DisposeWith(disposables);

            _planViewerWebView
                .WhenAnyValue(x => x.WebviewDelegate)
                .Where(d => d != null)
                .Take(1)
                .Subscribe(async d =>
                {
                    _wrapper = PlanViewerWebViewWrapperFactory(planViewerControlViewModel, d).DisposeWith(disposables);
                    await _wrapper.InitAsync();
                    await UpdatePlanViewerPadingAsync();
                }).DisposeWith(disposables);

            this.WhenAnyValue(x => x.ToolbarContainer.Bounds)
                .Subscribe(_ =>
                {
                    // Runs on every toolbar bounds change without awaiting, and is a no-op until
                    // the wrapper is ready.
                    UpdatePlanViewerPadingAsync();
                })
                .DisposeWith(disposables);

            return disposables;
        }

        private Task UpdatePlanViewerPadingAsync()
        {
            if (_wrapper == null || !_wrapper.IsInitialized)
            {
                return Task.CompletedTask;
            }
            else
            {
                // The fourth value adds the toolbar height to the fixed 25 margin; for example, a
                // height of 60 gives 25, 25, 25, 85.
                return _wrapper.SetDrawingPaddingAsync(25, 25, 25, 25 + ToolbarContainer.Bounds.Height);
            }
        }
    }
}
