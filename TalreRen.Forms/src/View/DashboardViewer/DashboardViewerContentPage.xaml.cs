/*
 * Hosts a dashboard web view in the page and rebuilds it each time the view model signals a
 * reload. Adding the page to the navigation stack subscribes to ReloadDashboardViewer, which also
 * fires once at once, and each emission disposes the previous web view before InitWebView builds a
 * new one. Each web view waits until both its delegate and the view model exist, then gets a
 * wrapper from the factory and initializes it. Removing the page disposes everything and allows
 * setup to run again.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common;
using Presentation.Helper;
using Presentation.UI.Generic.Contract;
using Presentation.UI.Generic.Contract.DashboardViewer;
using Presentation.ViewModel.DashboardViewer;
using ReactiveUI;
using Xamarin.Forms.Xaml;
using Presentation.UI.Generic.DashboardViewer;
using TalreRen.Forms.View.Base;
using XamarinForms = Xamarin.Forms;

namespace TalreRen.Forms.View.DashboardViewer
{
    public partial class DashboardViewerContentPage : BaseWithBannerContentPage<DashboardViewerViewModel>
    {
        private CompositeDisposable _disposables;
        private DashboardViewerWebViewWrapper _wrapper;
        private TalreRen.Forms.Controls.WebView.DashboardViewerWebView _dashboardViewerWebView;
        private bool _isSetup;

        // The elements InitializeComponent builds and names.
        private DashboardViewerContentPage This_DashboardViewerContentPage;
        private XamarinForms.ImageButton ZoomNavigationBarImageButton;
        private XamarinForms.AbsoluteLayout WebViewContainer;

        public DashboardViewerContentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before a web view reports its delegate while a view model is set, since
        /// it is invoked without a null check.
        /// </summary>
        public Func<DashboardViewerViewModel, IDashboardViewerWebViewDelegate, DashboardViewerWebViewWrapper>
            DashboardViewerWebViewWrapperFactory { get; set; }


        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();
            this.InitControl();
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();
            this.DeInitControl();
        }

        private void InitControl()
        {
            // Repeated additions to the navigation stack do nothing while set up; _isSetup is reset
            // only by DeInitControl.
            if (this._isSetup)
            {
                return;
            }

            // Clears any subscriptions still held before new ones are made.
            this._disposables?.Dispose();
            this._disposables = new CompositeDisposable();

            // Holds only the current web view's resources.
            var webviewSerialDisposable = new SerialDisposable().DisposeWith(this._disposables);

            this.WhenAnyObservable(x => x.ViewModel.ReloadDashboardViewer)
                .StartWith(Unit.Default)
                .Subscribe(_ =>
                {
                    // Tears down the current web view before the next one is built, so the old one
                    // leaves the container before the new one is inserted.
                    webviewSerialDisposable.Disposable?.Dispose();
                    webviewSerialDisposable.Disposable = this.InitWebView();
                })
                .DisposeWith(this._disposables);

            this._isSetup = true;
        }

        public void DeInitControl()
        {
            // Safe to call more than once because of the null-conditional dispose.
            this._disposables?.Dispose();
            this._disposables = null;
            this._isSetup = false;
        }

        private IDisposable InitWebView()
        {
            var compositeDisposable = new CompositeDisposable();
    _dashboardViewerWebView = new TalreRen.Forms.Controls.WebView.DashboardViewerWebView();
            // Position 0,0 with proportional size 1,1 makes the view fill the container.
            XamarinForms.AbsoluteLayout.SetLayoutBounds(_dashboardViewerWebView, new XamarinForms.Rectangle(0, 0, 1, 1));
            XamarinForms.AbsoluteLayout.SetLayoutFlags(_dashboardViewerWebView,
                XamarinForms.AbsoluteLayoutFlags.WidthProportional |
                XamarinForms.AbsoluteLayoutFlags.HeightProportional);

            // Inserted first, so the container's other children draw above it.
            this.WebViewContainer.Children.Insert(0, this._dashboardViewerWebView);
            // The web view is visible only while ErrorMessage is null or empty.
            this._dashboardViewerWebView.SetBinding(XamarinForms.VisualElement.IsVisibleProperty, new XamarinForms.Binding("ErrorMessage", converter: new Xamarin.CommunityToolkit.Converters.IsNullOrEmptyConverter()));
            // A local copy lets the dispose action remove this exact instance even if the field
            // changes.
            var webView = this._dashboardViewerWebView;
            Disposable.Create(() =>
                {
                    this.WebViewContainer.Children.Remove(webView);

                    webView.Dispose();
                    _dashboardViewerWebView = null;
                })
                .DisposeWith(compositeDisposable);

            this._dashboardViewerWebView.WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(this.WhenAnyValue(x => x.ViewModel))
                .Where(d => d.Item1 != null && d.Item2 != null)
                .Take(1)
                .Subscribe(async dx =>
                {
                    this._wrapper = this.DashboardViewerWebViewWrapperFactory(dx.Item2, dx.Item1);
                    await this._wrapper.InitAsync();
                })
                .DisposeWith(compositeDisposable);

            return compositeDisposable;
        }
    }
}
