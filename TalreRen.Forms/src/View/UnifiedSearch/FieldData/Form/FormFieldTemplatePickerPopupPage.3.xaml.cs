/*
 * Binds the backdrop tap to the view model's cancel command and the template list to its form
 * templates, then builds and initializes a web view wrapper once both a web view delegate and a
 * view model are set. Resources made for one view model share a composite disposable, whose
 * disposal detaches the web view on the main thread.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using ReactiveUI;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.UnifiedSearch.FieldData.Form.FormTemplateViewer;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Form
{
    /// <summary>
    ///     Defines the FormFieldTemplatePickerPopupPage type.
    /// </summary>
    public partial class FormFieldTemplatePickerPopupPage : BasePopupPage<FormFieldTemplatePickerViewModel>
    {
        public FormFieldTemplatePickerPopupPage()
        {
            InitializeComponent();

            // The binding resolves by property name against the binding context, so a tap on the
            // backdrop runs the cancel command.
            BackdropContentView.SetBinding(BackdropContentView.BackdropTappedCommandProperty, nameof(FormFieldTemplatePickerViewModel.CancelCommand));
            FormTemplateCollectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(FormFieldTemplatePickerViewModel.FormTemplates));
        }

        protected override void OnViewModelChanged(FormFieldTemplatePickerViewModel oldViewModel, FormFieldTemplatePickerViewModel newViewModel)
        {
            base.OnViewModelChanged(oldViewModel, newViewModel);

            // Chained to the page's view-model disposable, so everything added below is released
            // with it.
            var compositeDisposable = new CompositeDisposable().DisposeWith(_compositeViewModelDisposable);

            compositeDisposable.Add(Disposable.Create(() =>
            {
                // Taking and clearing the field first lets the main-thread callback act on the
                // instance present at disposal.
                var webView = _formTemplateViewerWebView;
                _formTemplateViewerWebView = null;

                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    // Clears the container only if this web view is still its child.
                    if (webView?.Parent == WebViewContainer)
                    {
                        WebViewContainer.Content = null;
                    }
                });
            }));

            // Emits when either value changes, and the filter waits until both are non-null; each
            // emission builds a new wrapper disposed with this group.
            this.WhenAnyValue(x => x.FormTemplateViewerWebViewDelegate, x => x.ViewModel)
                .Where(x => x.Item1 != null && x.Item2 != null)
                .Subscribe(async x =>
                {
                    var (webViewDelegate, viewModel) = x;
                    _wrapper = FormTemplateViewerWebViewWrapperFactory(viewModel.FormTemplateViewerViewModel, webViewDelegate)
                        .DisposeWith(compositeDisposable);
                    await _wrapper.InitAsync();
                })
                .DisposeWith(compositeDisposable);
        }
    }
}
