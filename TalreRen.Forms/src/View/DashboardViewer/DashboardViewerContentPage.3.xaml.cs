/*
 * Hosts a dashboard web view in a banner page, tying all of its setup to page activation. When
 * both the view model and its web view delegate are set, it builds a wrapper through the factory,
 * waits for it to initialize, and then forwards device display orientation changes to it. On
 * deactivation, the wrapper and the display subscription are disposed, and the web view held in
 * the field is taken out of its container on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Presentation.UI.Generic.Contract.Layout;
using Common.IoC.Contract;
using Presentation.UI.Generic.Contract.DashboardViewer;
using Presentation.ViewModel.DashboardViewer;
using Presentation.UI.Generic.DashboardViewer;
using Presentation.UI.Generic.Layout;
using Presentation.UI.Generic.XF;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;
using Thickness = Xamarin.Forms.Thickness;
using WebView = Presentation.UI.Generic.WebView;
using Presentation.ViewModel.Common;
using ApplicationService.Generic.Contract;
using DisplayOrientation = ApplicationService.Generic.Contract.DisplayOrientation;

namespace TalreRen.Forms.View.DashboardViewer
{
    [XamlFilePath("View/DashboardViewer/DashboardViewerContentPage.xaml")]
    public partial class DashboardViewerContentPage : Base.BaseWithBannerContentPage<DashboardViewerViewModel>
    {
        private DashboardViewerWebView _dashboardViewerWebView;

        private DashboardViewerWebViewWrapper _wrapper;

        private DashboardViewerNavigationBarView _internalNavigationBarView;


        private ICommand CloseCommand => ViewModel.CloseCommand;

        public DashboardViewerContentPage()
        {
            InitializeComponent();

            // The as-cast leaves this null when the XAML navigation bar is of another type.
            _internalNavigationBarView = NavigationBarView as DashboardViewerNavigationBarView;

            this.WhenActivated(compositeDisposable =>
            {
                Disposable.Create(() =>
                {
                    // Copying the field to a local and clearing it before dispatching means the
                    // queued removal acts on the view present at deactivation.
                    var webView = _dashboardViewerWebView;
                    _dashboardViewerWebView = null;
                    Dispatcher.BeginInvokeOnMainThread(() =>
                    {
                        // The null-conditional skips a missing view, and the parent check avoids
                        // removing a view already moved elsewhere.
                        if (webView?.Parent == WebViewContainer)
                        {
                            WebViewContainer.Children.Remove(webView);
                        }
                    });
                }).DisposeWith(compositeDisposable);

                // Either value changing emits a pair, and the filter holds back pairs until both
                // are set, so each complete pair builds a new wrapper.
                this.WhenAnyValue(x => x.ViewModel.DashboardViewerWebViewDelegate, x => x.ViewModel)
                    .Where(d => d.Item1 != null && d.Item2 != null)
                    .Subscribe(async (x) => {
                        _wrapper = DashboardViewerWebViewWrapperFactory(x.Item2, x.Item1).DisposeWith(compositeDisposable);
                        // Awaiting initialization first means orientation updates only reach a
                        // wrapper that has finished starting.
                        await _wrapper.InitAsync();

                        Observable.FromEventPattern<DisplayInfoChangedEventArgs>(
                                h => DeviceDisplay.MainDisplayInfoChanged += h,
                                h => DeviceDisplay.MainDisplayInfoChanged -= h)
                            .ObserveOn(RxApp.MainThreadScheduler)
                            .Subscribe(async (args) =>
                            {
                                var displayInfo = args.EventArgs.DisplayInfo;
                                try
                                {
                                    // The exception is swallowed so one failed update does not end
                                    // the display-change subscription.
                                    await _wrapper.SetOrientation(displayInfo.Orientation.ToApplicationServiceEnumValue());
                                }
                                catch
                                {
                                    // ignored
                                }
                            })
                            .DisposeWith(compositeDisposable);
                    });
            });
        }
        
        
        private void ChamferedButton_Clicked(object sender, EventArgs e)
        {
            // ReactiveCommand's Execute does nothing until its observable is subscribed.
            ViewModel.CloseCommand.Execute().Subscribe();
        }

    }
}
