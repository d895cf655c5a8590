/*
 * Web-view support for the plan viewer page, plus the data templates and style lookup that page
 * uses. A wrapper is built from the view model's control view model and a web-view delegate, tied
 * to a disposable group, initialized asynchronously, and then has its padding set. The padding
 * update runs again whenever the viewer's bounds change. The old web view is released by clearing
 * the field at once and detaching it from its container later on the main thread.
 */
using FFImageLoading.Forms;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.Legend;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Manager;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.PlanViewer.Toolbar;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Security.Cryptography;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer
{
    public partial class PlanViewerContentPage : BaseContentPage<PlanViewerViewModel>, INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// True only when both members are non-null; the init method below dereferences the view
        /// model without checking it.
        /// </summary>
        private static bool HasWebViewDelegateAndViewModel((IPlanViewerWebViewDelegate WebViewDelegate, PlanViewerViewModel ViewModel) x)
        {
            return x.WebViewDelegate != null && x.ViewModel != null;
        }

        private void ReleasePlanViewerWebView()
        {
            // The local copy keeps the deferred closure pointing at the old view even if the field
            // is reassigned before it runs.
            var webView = _planViewerWebView;
            _planViewerWebView = null;
            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                // Reference comparison. The container is cleared only if the old view is still its
                // child, so a newer view already placed there stays put.
                if ((object)webView?.Parent == WebViewContainer)
                {
                    WebViewContainer.Content = null;
                }
            });
        }

        /// <summary>
        /// Being async void, any exception from InitAsync or the padding update does not reach the
        /// caller. The padding is set only after init completes.
        /// </summary>
        private async void InitPlanViewerWebViewWrapper((IPlanViewerWebViewDelegate WebViewDelegate, PlanViewerViewModel ViewModel) x, CompositeDisposable compositeDisposable)
        {
            var (webViewDelegate, viewModel) = x;
            _wrapper = PlanViewerWebViewWrapperFactory(viewModel.PlanViewerControlViewModel, webViewDelegate).DisposeWith(compositeDisposable);
            await _wrapper.InitAsync();
            await UpdatePlanViewerPadingAsync();
        }

        private void OnPlanViewerBoundsChanged((Rectangle, Rectangle) x)
        {
            // Fire-and-forget: the task is discarded, and the old and new bounds are ignored.
            _ = UpdatePlanViewerPadingAsync();
        }

        private DataTemplate CreateChangeItemProfileAndLocationToolbarTemplate()
        {
            return new DataTemplate(() => new ChangeItemProfileAndLocationToolbarContentView());
        }

        private DataTemplate CreateListViewHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = FindStyle("ListViewHeaderLabelStyle")
                };
                // The header text binds to the Key property of each cell's binding context.
                label.SetBinding(Label.TextProperty, "Key");

                return new ViewCell
                {
                    View = label
                };
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win. A page entry with this key that is not a Style yields null
            // without checking the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
