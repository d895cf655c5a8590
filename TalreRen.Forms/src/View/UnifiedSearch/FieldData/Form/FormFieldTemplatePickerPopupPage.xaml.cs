/*
 * Hosts a popup page that embeds a form template web view and rebuilds it whenever the view model
 * signals a reload. Setup runs when the page joins the navigation stack and teardown runs when it
 * leaves, with a flag stopping a second setup. Each rebuild creates a fresh web view and puts it
 * in the container. Once both the web view's delegate and the page's view model are set, it builds
 * a wrapper through the injected factory and initializes it. A nested handler shows and hides
 * popups as modal pages on the current Xamarin.Forms page.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.UI.Generic.FormTemplateViewer;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using ReactiveUI;
using Rg.Plugins.Popup.Contracts;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Form {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormFieldTemplatePickerPopupPage : BasePopupPage<FormFieldTemplatePickerViewModel> {
        /// <summary>
        /// Owns every subscription made by InitControl; it is replaced on each setup and disposed
        /// on teardown.
        /// </summary>
        private CompositeDisposable  _disposables;
        private FormTemplateViewerWebViewWrapper _wrapper;
        private Controls.WebView.FormTemplateViewerWebView _formTemplateViewerWebView;
        
        public FormFieldTemplatePickerPopupPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Invoked without a null check once the delegate and view model are both available, so it
        /// must be assigned before then.
        /// </summary>
        public System.Func<FormTemplateViewerViewModel,
            Presentation.UI.Generic.Contract.FormTemplateViewer.IFormTemplateViewerWebViewDelegate,
            FormTemplateViewerWebViewWrapper>
            FormTemplateViewerWebViewWrapperFactory { get; set; }

        public override void OnAddedToNavigationStack() {
            base.OnAddedToNavigationStack();
            InitControl();
        }

        public override void OnRemovedFromNavigationStack() {
            base.OnRemovedFromNavigationStack();
            DeInitControl();
        }

        private bool _isSetup;

        private void InitControl() {
            // Repeated additions to the navigation stack without a removal in between keep the
            // existing subscriptions.
            if (_isSetup) {
                return;
            }
            
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();
            
            // Holds only the current web view's subscriptions; disposing the page-level set also
            // tears down that web view.
            var webviewSerialDisposable = new SerialDisposable().DisposeWith(_disposables);
            // StartWith builds the first web view immediately, without waiting for a reload
            // signal; each later reload disposes the previous web view before building the next.
            this.WhenAnyObservable(x => x.ViewModel.FormTemplateViewerViewModel.ReloadFormTemplateViewer)
                .StartWith(Unit.Default)
                .Subscribe(_ => {
                    webviewSerialDisposable.Disposable?.Dispose();
                    webviewSerialDisposable.Disposable = InitWebView();
                })
                .DisposeWith(_disposables);
            
            _isSetup = true;
        }

        public void DeInitControl() {
            _disposables?.Dispose();
            _disposables = null;
            // Clearing the flag lets a later return to the navigation stack run InitControl again.
            _isSetup = false;
        }

        private IDisposable InitWebView() {
            var webViewSubscriptions = new CompositeDisposable();
            _formTemplateViewerWebView = new Controls.WebView.FormTemplateViewerWebView();
            WebViewContainer.Content = _formTemplateViewerWebView;
            // On disposal the field is cleared at once, but the view is removed on the main thread
            // and only while it is still the container's child, so a newer web view placed there
            // is left in place.
            Disposable.Create(() => {
                    var webView = _formTemplateViewerWebView;
                    _formTemplateViewerWebView = null;
                    Dispatcher.BeginInvokeOnMainThread(() => {
                        if (webView?.Parent == WebViewContainer) WebViewContainer.Content = null;
                    });
                })
                .DisposeWith(webViewSubscriptions);
                
            // Take(1) creates the wrapper once per web view, the first time both the delegate and
            // the view model are non-null.
            _formTemplateViewerWebView
                .WhenAnyValue(x => x.WebviewDelegate)
                .CombineLatest(this.WhenAnyValue(x => x.ViewModel))
                .Where(d => d.Item1 != null && d.Item2 != null)
                .Take(1)
                .Subscribe(async (x) => {
                    var (webViewDelegate, vm) = x;
                    
                    // Adding the wrapper to this web view's subscriptions disposes it together
                    // with the web view on reload or teardown.
                    _wrapper = FormTemplateViewerWebViewWrapperFactory(vm.FormTemplateViewerViewModel, webViewDelegate)
                        .DisposeWith(webViewSubscriptions);
                    await _wrapper.InitAsync();
                })
                .DisposeWith(webViewSubscriptions);
            
            return webViewSubscriptions;
        }

        public class PickerPageViewHandler : IPopupViewHandler {
            public void AddPopupView(Rg.Plugins.Popup.Pages.PopupPage page) {
                // With no current page the popup is silently not shown.
                var xfNavigationContainer = Xamarin.Forms.Application.Current?.GetCurrentPage();
                if (xfNavigationContainer == null) {
                    return;
                }
                
                xfNavigationContainer.Navigation.PushModalAsync(page, false);
            }

            /// <summary>
            /// The index is ignored, so inserting behaves like adding on top.
            /// </summary>
            public void InsertPopupView(Rg.Plugins.Popup.Pages.PopupPage page, int index) {
                AddPopupView(page);
            }

            public void RemovePopupView(Rg.Plugins.Popup.Pages.PopupPage page) {
                var xfNavigationContainer = Xamarin.Forms.Application.Current?.GetCurrentPage();
                if (xfNavigationContainer == null) {
                    return;
                }
                
                // Pops the top modal page without animation, whichever page was passed.
                xfNavigationContainer.Navigation.PopModalAsync(false);
            }
        }
    }
}
