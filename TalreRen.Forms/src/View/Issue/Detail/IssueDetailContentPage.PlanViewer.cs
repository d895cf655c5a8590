/*
 * Holds the issue page's plan viewer state and lifecycle: bindable height ratios (defaults 0.15
 * and 0.5) and a wrapper, menu-popup toggle handlers, creation and initialization of the web view
 * wrapper, and detaching the web view from its container on the main thread.
 */
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.PlanViewer.Control;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailContentPage :
        BaseWithBannerContentPage<IssueDetailViewModel>
    {
        public static readonly BindableProperty PlanViewerContainerMinHeightRatioProperty =
         BindableProperty.Create(
         propertyName: nameof(PlanViewerContainerMinHeightRatio),
         returnType: typeof(double),
         declaringType: typeof(IssueDetailContentPage),
         defaultValue: 0.15d);

        public static readonly BindableProperty PlanViewerContainerMaxHeightRatioProperty =
         BindableProperty.Create(
         propertyName: nameof(PlanViewerContainerMaxHeightRatio),
         returnType: typeof(double),
         declaringType: typeof(IssueDetailContentPage),
         defaultValue: 0.5d);

        /// <summary>
        /// Registered under the Wrapper property name with no default value, so it starts as null.
        /// </summary>
        public static readonly BindableProperty PlanViewerWrapperProperty =
            BindableProperty.Create(
            propertyName: nameof(Wrapper),
            returnType: typeof(PlanViewerWebViewWrapper),
            declaringType: typeof(IssueDetailContentPage));

        private void This_MenuPopup_ToggledSubscribedChanged(bool isVisible)
        {
            SubscribedMenuItem.IsVisible = isVisible;
        }

        private void This_MenuPopup_ToggledShowPlanViewerChanged(bool willShowPlanViewer)
        {
            UpdatePlanViewerContainer(willShowPlanViewer, true);
        }
    }

    public partial class IssueDetailContentPage
    {
        private async Task PlanViewerControlBinding_AddWebViewReference (
            PlanViewerControlViewModel planViewerControlViewModel,
            IPlanViewerWebViewDelegate d,
            CompositeDisposable compositeDisposable)
        {
            // DisposeWith ties the wrapper's lifetime to the caller's CompositeDisposable, so
            // disposing that group also disposes the wrapper.
            Wrapper = PlanViewerWebViewWrapperFactory(planViewerControlViewModel, d)
                .DisposeWith(compositeDisposable);
            // ConfigureAwait(false) lets anything after initialization continue off the UI thread.
            await Wrapper.InitAsync().ConfigureAwait(false);
        }

        private void RemoveWebViewContaiererContentView ()
        {
            // The field is captured and cleared at once, so later code sees null while the queued
            // removal still holds the old view.
            var webView = _planViewerWebView;
            _planViewerWebView = null;
            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                // Content is cleared only if this view is still the container's child; when no web
                // view was held, nothing happens.
                if (webView?.Parent == WebViewContainer)
                    WebViewContainer.Content = null;
            });
        }

    }
}
