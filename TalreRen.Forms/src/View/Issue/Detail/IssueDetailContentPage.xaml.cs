/*
 * Shows an issue's details as a carousel of cards beneath a plan viewer panel whose height can be
 * changed by dragging. When the view model says the plan viewer should be shown, the navigation
 * bar is hidden and the container gets at least a height taken from app resources. Otherwise the
 * container collapses to zero. While the page is on the navigation stack, each reload signal or
 * new plan viewer view model replaces the web view, and the wrapper is built once that web view
 * exposes its delegate. A pan on the handle resizes the container within bounds that are fractions
 * of the screen height, and the handle is then moved to the container's bottom edge.
 */
using Rg.Plugins.Popup.Services;
using Presentation.ViewModel.Issue.Detail;
using ReactiveUI;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.Base;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TalreRen.Toolkit.XF.Extensions.ApplicationExtensions;
using Presentation.UI.Generic.PlanViewer.Control;
using Xamarin.Essentials;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
    {
        /// <summary>
        /// Subscriptions that live while the page is on the navigation stack; they are recreated on
        /// each add and disposed and nulled on removal.
        /// </summary>
        private CompositeDisposable _disposables;
        /// <summary>
        /// Container height captured when a pan starts; the running updates add the gesture's
        /// cumulative TotalY to this value, not to the live height.
        /// </summary>
        private double _previousPlanViewerContainerHeight;
        /// <summary>
        /// Web view currently placed in WebViewContainer; the disposable returned by InitWebView
        /// sets this back to null.
        /// </summary>
        private PlanViewerWebView _planViewerWebView;

        /// <summary>
        /// Called in InitWebView with the plan viewer view model and the web view's delegate to
        /// build the wrapper, so it must be assigned before a delegate arrives.
        /// </summary>
        public Func<Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel, Presentation.UI.Generic.Contract.PlanViewer.IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper> PlanViewerWebViewWrapperFactory { get; set; }

        public IssueDetailContentPage()
        {
            InitializeComponent();
            // The carousel's pages, each in a card: the issue's fields, its comments and its
            // status history.
            CarouselView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            CarouselView.ItemsSource = new[]
            {
                new ControlTemplate(new IssueDetailTemplate { root = this }.LoadDataTemplate),
                (ControlTemplate)Resources["CommentsTemplate"],
                new ControlTemplate(CreateIssueHistoryTemplate().CreateContent)
            };
        }

        /// <summary>
        /// Builds the issue detail list in code for the page it is given as root.
        /// </summary>
        private sealed partial class IssueDetailTemplate
        {
            internal IssueDetailContentPage root;
        }

        /// <summary>
        /// Lower bound for pan resizing, as a fraction of the display height;
        /// UpdatePlanViewerContainer sets it to 0.15 when the plan viewer shows and to 0 when it is
        /// hidden.
        /// </summary>
        public double PlanViewerContainerMinHeightRatio
        {
            get => (double)GetValue(PlanViewerContainerMinHeightRatioProperty);
            set => SetValue(PlanViewerContainerMinHeightRatioProperty, value);
        }

        public double PlanViewerContainerMaxHeightRatio
        {
            get => (double)GetValue(PlanViewerContainerMaxHeightRatioProperty);
            set => SetValue(PlanViewerContainerMaxHeightRatioProperty, value);
        }

        /// <summary>
        /// Set only from InitWebView, once the current web view's delegate is available.
        /// </summary>
        public PlanViewerWebViewWrapper Wrapper
       {
           get => (PlanViewerWebViewWrapper)GetValue(PlanViewerWrapperProperty);
           private set => SetValue(PlanViewerWrapperProperty, value);
       }

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // The subscribed item is shown only when neither subscribe command can execute;
            // CombineLatest emits only after both observables have produced a value.
            this.WhenAnyObservable(x => x.ViewModel.SubscribeIssueCommand.CanExecute)
                .CombineLatest(
                    this.WhenAnyObservable(x => x.ViewModel.ShowSubscribeIssueCommand.CanExecute),
                    (a, b) => !a && !b
                )
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(isVisible =>
                {
                    SubscribedMenuItem.IsVisible = isVisible;
                })
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.ViewModel.WillShowPlanViewer)
                .Subscribe(willShowPlanViewer => { UpdatePlanViewerContainer(willShowPlanViewer); })
                .DisposeWith(disposables);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Places the handle against the container height, which may have changed before the
            // page appeared.
            UpdateResizingHandlePosition();
        }

        public override void OnWillBeAddedToNavigationStack()
        {
            base.OnWillBeAddedToNavigationStack();
            // Applies the plan viewer state before the page is pushed, so the navigation bar and
            // the container height are already correct when the page first shows.
            if (ViewModel != null)
            {
                UpdatePlanViewerContainer(ViewModel?.WillShowPlanViewer ?? false, false);
            }
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();
            // Drops any earlier subscriptions so that adding the page again does not subscribe
            // twice.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();
            // Holds the disposable for the current web view and wrapper.
            var webviewSerialDisposable = new SerialDisposable().DisposeWith(_disposables);

            // StartWith lets the first plan viewer view model build a web view without waiting for
            // a reload. After that, each reload or each new view model rebuilds the web view: for
            // example, view model A followed by one reload builds two web views for A.
            this.WhenAnyObservable(x => x.ViewModel.PlanViewerControlViewModel.ReloadPlanViewer)
                .StartWith(Unit.Default)
                .CombineLatest(
                    this.WhenAnyValue(x => x.ViewModel.PlanViewerControlViewModel),
                    (_, planViewerControlViewModel) => planViewerControlViewModel
                )
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(planViewerControlViewModel =>
                {
                    // Removes the old web view and its wrapper first; if the view model is null,
                    // the container stays empty.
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
                case GestureStatus.Running:
                    var displayInfo = DeviceDisplay.MainDisplayInfo;
                    // Dividing the pixel height by the density gives the height in the same units
                    // as HeightRequest.
                    var mainDisplayHeight = displayInfo.Height / displayInfo.Density;
                    // Clamps the dragged height between the two ratios. Example: display 800,
                    // ratios 0.15 and 0.6, start 300, TotalY 400: Min(480, 700) gives 480, and
                    // Max(120, 480) gives 480.
                    var newHeight = Math.Max(PlanViewerContainerMinHeightRatio * mainDisplayHeight, Math.Min(PlanViewerContainerMaxHeightRatio * mainDisplayHeight, _previousPlanViewerContainerHeight + e.TotalY));
                    PlanViewerContainer.HeightRequest = newHeight;
                    break;
                case GestureStatus.Canceled:
                case GestureStatus.Completed:
                    // The handle moves only when the gesture ends, and then the carousel lays
                    // itself out again for the new height.
                    UpdateResizingHandlePosition();
                    CarouselView.ForceLayout();
                    break;
                case GestureStatus.Started:
                    _previousPlanViewerContainerHeight = PlanViewerContainer.HeightRequest;
                    break;
            }
        }

        private void UpdateResizingHandlePosition()
        {
            // Puts the handle at y = HeightRequest, the container's bottom edge; with
            // WidthProportional, a width of 1 spans the full width, and the height is automatic.
            AbsoluteLayout.SetLayoutBounds(DraggingHandleContentView, new Rectangle(0, PlanViewerContainer.HeightRequest, 1, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(DraggingHandleContentView, AbsoluteLayoutFlags.WidthProportional);
        }

        private IDisposable InitWebView(Presentation.ViewModel.PlanViewer.Control.PlanViewerControlViewModel planViewerControlViewModel)
        {
            var compositeDisposable = new CompositeDisposable();
            _planViewerWebView = new PlanViewerWebView();
            WebViewContainer.Content = _planViewerWebView;

            // Clearing is posted to the main thread and removes the view only if it is still the
            // container's child, so a newer web view that has already replaced it stays in place.
            Disposable.Create(() =>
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
            }).DisposeWith(compositeDisposable);

            // The wrapper is built once, for the first non-null delegate.
            _planViewerWebView.WhenAnyValue(x => x.WebviewDelegate)
                .Where(d => d != null)
                .Take(1)
                .Subscribe(async d =>
                {
                    // Added to this web view's disposables so the wrapper is disposed together
                    // with the web view.
                    Wrapper = PlanViewerWebViewWrapperFactory(planViewerControlViewModel, d)
                        .DisposeWith(compositeDisposable);
                    await Wrapper.InitAsync();
                })
                .DisposeWith(compositeDisposable);

            return compositeDisposable;
        }

        private void UpdatePlanViewerContainer(bool showShowPlanViewerControl, bool forceLayout = false)
        {
            NavigationPage.SetHasNavigationBar(this, !showShowPlanViewerControl);
            if (showShowPlanViewerControl)
            {
                PlanViewerContainerMinHeightRatio = 0.15;
                var planViewerContainerHeight = Application.Current.FromResources("EmbeddedPlanViewerContainerHeight", 0d);
                // Only raises the height up to the resource value, so a taller height the user
                // dragged to is kept.
                if (PlanViewerContainer.HeightRequest <= planViewerContainerHeight)
                {
                    PlanViewerContainer.HeightRequest = planViewerContainerHeight;
                }
            }
            else
            {
                PlanViewerContainerMinHeightRatio = 0;
                // Collapses the container, and the zero minimum ratio lets a pan shrink it fully.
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
