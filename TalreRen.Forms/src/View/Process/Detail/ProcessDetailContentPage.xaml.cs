/*
 * Code-behind for a process detail page that hosts a resizable plan viewer web view above the
 * detail content. While the page is on the navigation stack, a new web view is built whenever the
 * plan viewer control view model changes or signals a reload, and the previous one is torn down
 * through a serial disposable. Once a web view exposes its delegate, the injected factory builds
 * the wrapper, which is then initialized. A pan gesture resizes the viewer container within
 * screen-height ratios, and the dragging handle is kept at the container's bottom edge.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Reactive;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.Process.Detail;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Forms.View.Process.Detail
{
    public partial class ProcessDetailContentPage : BaseWithBannerContentPage<ProcessDetailViewModel>
    {
        /// <summary>
        /// Subscriptions that live while the page is on the navigation stack; created on add and
        /// disposed on removal.
        /// </summary>
        private CompositeDisposable _disposables;
        /// <summary>
        /// Container height captured when a pan starts, because the pan's TotalY is measured from
        /// the start of the gesture.
        /// </summary>
        private double _previousPlanViewerContainerHeight;
        /// <summary>
        /// Current web view; the teardown built in InitWebView sets it back to null.
        /// </summary>
        private Controls.WebView.PlanViewerWebView _planViewerWebView;

        public ProcessDetailContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Invoked without a null check once a web view delegate appears, so it has to be assigned
        /// before then.
        /// </summary>
        public Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper> PlanViewerWebViewWrapperFactory
        {
            get;
            set;
        }

        /// <summary>
        /// Lowest container height as a fraction of screen height; UpdatePlanViewerContainer sets
        /// it to 0.15 when the viewer shows and 0 when it hides.
        /// </summary>
        public static readonly BindableProperty PlanViewerContainerMinHeightRatioProperty = BindableProperty.Create(
            nameof(PlanViewerContainerMinHeightRatio),
            typeof(double),
            typeof(ProcessDetailContentPage),
            0.0);
        public double PlanViewerContainerMinHeightRatio
        {
            get => (double)GetValue(PlanViewerContainerMinHeightRatioProperty);
            set => SetValue(PlanViewerContainerMinHeightRatioProperty, value);
        }


        
        /// <summary>
        /// Highest container height as a fraction of screen height; by default half the screen.
        /// </summary>
        public static readonly BindableProperty PlanViewerContainerMaxHeightRatioProperty = BindableProperty.Create(
            nameof(PlanViewerContainerMaxHeightRatio),
            typeof(double),
            typeof(ProcessDetailContentPage),
            0.5);
        public double PlanViewerContainerMaxHeightRatio
        {
            get => (double)GetValue(PlanViewerContainerMaxHeightRatioProperty);
            set => SetValue(PlanViewerContainerMaxHeightRatioProperty, value);
        }

        public static readonly BindableProperty PlanViewerWrapperProperty = BindableProperty.Create(
            nameof(Wrapper),
            typeof(PlanViewerWebViewWrapper),
            typeof(ProcessDetailContentPage));
        public PlanViewerWebViewWrapper Wrapper
        {
            get => (PlanViewerWebViewWrapper)GetValue(PlanViewerWrapperProperty);
            private set => SetValue(PlanViewerWrapperProperty, value);
        }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Only this path forces a layout pass after showing or hiding the viewer.
            this.WhenAnyValue(x => x.ViewModel.WillShowPlanViewer)
                .Subscribe(willShowPlanViewer =>
                {
                    UpdatePlanViewerContainer(willShowPlanViewer, true);
                })
                .DisposeWith(disposables);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            UpdateResizingHandlePosition();
        }

        public override void OnWillBeAddedToNavigationStack()
        {
            base.OnWillBeAddedToNavigationStack();

            if (ViewModel != null)
            {
                // Applies the current visibility before the page is pushed, without forcing a
                // layout.
                UpdatePlanViewerContainer(ViewModel?.WillShowPlanViewer ?? false);
            }
            
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();

            // Drops any subscriptions left from an earlier add before a new set is made.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            SerialDisposable webviewSerialDisposable = new SerialDisposable();
            webviewSerialDisposable
                .DisposeWith(_disposables);

            // StartWith builds the web view at once instead of waiting for a reload signal;
            // CombineLatest re-emits on a reload or on a new view model instance, and only the
            // view model is passed on.
            this.WhenAnyObservable(x => x.ViewModel.PlanViewerControlViewModel.ReloadPlanViewer)
                .StartWith(Unit.Default)
                .CombineLatest(
                    this.WhenAnyValue(x => x.ViewModel.PlanViewerControlViewModel),
                    (_, planViewerControlViewModel) => planViewerControlViewModel)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe((PlanViewerControlViewModel planViewerControlViewModel) =>
                {
                    // The old web view is torn down first, so a null view model leaves no web
                    // view.
                    webviewSerialDisposable.Disposable?.Dispose();

                    if (planViewerControlViewModel != null)
                    {
                        webviewSerialDisposable.Disposable = InitWebView(planViewerControlViewModel);
                    }
                })
                .DisposeWith(_disposables);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            _disposables?.Dispose();
            _disposables = null;
        }

        private void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    _previousPlanViewerContainerHeight = PlanViewerContainer.HeightRequest;
                    break;
                case GestureStatus.Running:
                    var screenInfo = DeviceDisplay.MainDisplayInfo;
                    // Converts the pixel height into device-independent units, the same units as
                    // HeightRequest.
                    double screenHeight = screenInfo.Height / screenInfo.Density;

                    // Example: a screen of 800 units with ratios 0.15 and 0.5 gives a range of 120
                    // to 400. Starting at 200, a drag of +300 gives 500, which is clamped to 400;
                    // a drag of -150 gives 50, which is raised to 120.
                    double newHeight = Math.Max(
                        PlanViewerContainerMinHeightRatio * screenHeight, 
                        Math.Min(
                            PlanViewerContainerMaxHeightRatio * screenHeight, 
                            _previousPlanViewerContainerHeight + e.TotalY));

                    PlanViewerContainer.HeightRequest = newHeight;
                    break;
                case GestureStatus.Completed:
                case GestureStatus.Canceled:
                    // During a drag only the container height changes; the handle moves to the new
                    // edge here, when the gesture ends or is canceled.
                    UpdateResizingHandlePosition();
                    ProcessDetailContainer.ForceLayout();
                    break;
            }
        }

        private void UpdateResizingHandlePosition()
        {
            // X and width are proportional (0 and 1, so full width), while Y is the absolute
            // container height, which puts the handle at the container's bottom edge.
            AbsoluteLayout.SetLayoutBounds(
                DraggingHandleContentView,
                new Rectangle(0, PlanViewerContainer.HeightRequest, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(DraggingHandleContentView, AbsoluteLayoutFlags.WidthProportional);
        }

        private IDisposable InitWebView(PlanViewerControlViewModel planViewerControlViewModel)
        {
            CompositeDisposable disposables = new CompositeDisposable();

            _planViewerWebView = new Controls.WebView.PlanViewerWebView();
            WebViewContainer.Content = _planViewerWebView;

            // Teardown captures the field into a local and clears it. The Parent check stops this
            // from removing a newer web view that has already replaced this one as the container's
            // content.
            Disposable.Create(() =>
            {
                Controls.WebView.PlanViewerWebView webView = _planViewerWebView;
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

            // Take(1) builds one wrapper per web view. The wrapper joins the same disposables, so
            // it is disposed along with its web view.
            _planViewerWebView.WhenAnyValue(x => x.WebviewDelegate)
                .Where(d => d != null)
                .Take(1)
                .Subscribe(async (IPlanViewerWebViewDelegate d) =>
                {
                    Wrapper = PlanViewerWebViewWrapperFactory(planViewerControlViewModel, d)
                        .DisposeWith(disposables);
                    await Wrapper.InitAsync();
                })
                .DisposeWith(disposables);

            return disposables;
        }

        private void UpdatePlanViewerContainer(
            bool willShowPlanViewerControl,
            bool forceLayout = false)
        {
            // The navigation bar is hidden while the plan viewer is shown.
            NavigationPage.SetHasNavigationBar(this, !willShowPlanViewerControl);

            if (willShowPlanViewerControl)
            {
                PlanViewerContainerMinHeightRatio = 0.15;

                // Falls back to 0.0 when the resource is absent.
                double embeddedHeight = Application.Current.FromResources("EmbeddedPlanViewerContainerHeight", 0.0);
                // Only raises the height. With an embedded height of 250, a height of 0 becomes
                // 250, while a height of 300 the user dragged to is kept.
                if (PlanViewerContainer.HeightRequest <= embeddedHeight)
                {
                    PlanViewerContainer.HeightRequest = embeddedHeight;
                }
            }
            else
            {
                PlanViewerContainerMinHeightRatio = 0;
                // Hiding the viewer collapses the container completely.
                PlanViewerContainer.HeightRequest = 0;
            }

            UpdateResizingHandlePosition();

            if (forceLayout)
            {
                ForceLayout();
            }
        }
    }
}
