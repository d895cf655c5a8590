/*
 * Hosts a plan viewer web view inside the page's container and returns one disposable that tears
 * it all down. When both the web view's delegate and the page's view model are available, a
 * wrapper is built from them, initialised, and given drawing padding. Later changes to the
 * navigation bar or add button bounds recompute that padding, but only once the wrapper reports it
 * is initialised.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Manager;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanViewerContentPage: BaseContentPage<PlanViewerViewModel>,INavigationPageLocalNavigationComponentManagerDelegate
    {
        private IDisposable InitWebView()
        {
            var disposeBag = new CompositeDisposable();
            _planViewerWebView = new PlanViewerWebView();
            WebViewContainer.Content = _planViewerWebView;
            // On disposal the field is cleared at once, while the container content is removed
            // later on the main thread, and only if this web view is still the container's child,
            // so a newer view set in between stays.
            Disposable.Create(() =>
            {
                var webView = _planViewerWebView;
                _planViewerWebView = null;
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    if (webView?.Parent == WebViewContainer)
                    {
                        WebViewContainer.Content = default!;
                    }
                });
            }).DisposeWith(disposeBag);
            // Take(1) builds the wrapper once, for the first pair where both values are non-null;
            // later delegate or view model changes do not rebuild it.
            _planViewerWebView.WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(
                    this.WhenAnyValue(x => x.ViewModel))
                .Where(d => d.Item1 != null && d.Item2 != null)
                .Take(1)
                .Subscribe((async x =>
                {
                    var (planViewerWebViewDelegate, planViewerViewModel) = x;
                    _wrapper = PlanViewerWebViewWrapperFactory(planViewerViewModel.PlanViewerControlViewModel,planViewerWebViewDelegate)
                        .DisposeWith(disposeBag);
                    await _wrapper.InitAsync();
                    await UpdatePlanViewerPadingAsync();
                }))
                .DisposeWith(disposeBag);

            this.WhenAnyValue(x=>x.FloatingNavigationBarContainer.Bounds, x=>x.AddItemFloatingActionButton.Bounds)
                .Subscribe(x =>
                {
                    // The returned task is not awaited, so bound changes do not wait for the
                    // padding update to finish.
                    UpdatePlanViewerPadingAsync();
                })
                .DisposeWith(disposeBag);

            return disposeBag;
        }

        /// <summary>
        /// Left and right stay at 25, while top and bottom add the space covered by the floating
        /// controls.
        /// </summary>
        private Task UpdatePlanViewerPadingAsync()
        {
            if (_wrapper == null || !_wrapper.IsInitialized)
            {
                return Task.CompletedTask;
            }
            // For example, a navigation bar whose bottom is at 80 gives a top padding of 105, and a
            // shown add button whose top is 60 above the drawing's bottom a bottom padding of 85.
            return _wrapper.SetDrawingPaddingAsync(
                left: 25, 
                top: 25+ FloatingNavigationBarContainer.Bounds.Bottom, 
                right: 25, 
                bottom: 25+ (AddItemFloatingActionButton.IsVisible ? WebViewContainer.Height - AddItemFloatingActionButton.Bounds.Top : 0));
        }
    }
}
