/*
 * Hooks the plan viewer into this page each time it activates: if the view model says the viewer
 * will show, a main-thread pass takes the viewer's control view model, wraps the existing web view
 * through the wrapper factory and initialises the wrapper asynchronously. Deactivation disposes
 * the wrapper and detaches the web view from its container.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.ViewModel.Process.Detail;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Process.Detail;

public partial class ProcessDetailContentPage : BaseWithBannerContentPage<ProcessDetailViewModel>
{
    public ProcessDetailContentPage()
    {
        InitializeComponent();
        // Everything added to these disposables is disposed when the page deactivates.
        this.WhenActivated(disposables =>
        {
            if (ViewModel != null)
            {
                if (ViewModel.WillShowPlanViewer)
                {
                    // delay setting web view content until page transition has completed
                    // to aid with transition animation smoothness
                    Observable.Return(Unit.Default, RxApp.MainThreadScheduler)
                        .WithLatestFrom(Observable.Return(ViewModel.GetPlanViewerControlViewModel()), (_, vm) => vm)
                        .Subscribe(planViewerControlViewModel =>
                        {
                            // Groups the wrapper, its subscription and the detach action so that
                            // deactivation disposes them together.
                            var compositeDisposable = new CompositeDisposable();
                            compositeDisposable.DisposeWith(disposables);

                            Disposable.Create(() =>
                            {
                                // Captures the field and clears it before the dispatch, so later
                                // code sees null while the queued removal still acts on the old
                                // view.
                                var webView = _planViewerWebView;
                                _planViewerWebView = null;
                                Dispatcher.BeginInvokeOnMainThread(() =>
                                {
                                    // Clears the container only if it still holds this web view.
                                    if (webView?.Parent == WebViewContainer)
                                    {
                                        WebViewContainer.Content = null;
                                    }
                                });
                            }).DisposeWith(compositeDisposable);

                            // A null field is filtered out, so no wrapper is created without a web
                            // view.
                            Observable.Return<IPlanViewerWebViewDelegate>(_planViewerWebView)
                                .Where(d => d != null)
                                .Subscribe(async d =>
                                {
                                    Wrapper = PlanViewerWebViewWrapperFactory.Invoke(planViewerControlViewModel, d)
                                        .DisposeWith(compositeDisposable);
                                    await Wrapper.InitAsync();
                                })
                                .DisposeWith(compositeDisposable);
                        })
                        .DisposeWith(disposables);
                }
            }
        });
    }
}
