/*
 * Shows one editor control for the view model's AutoFillControlViewModel, choosing an external or
 * inline view by that view model's type. The page keeps a single control view in a field so it can
 * be shown again later. A view created from a factory replaces the held one through
 * SwapFormViewerControlReference, which disposes the old one. Leaving the navigation stack
 * releases the held view the same way.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.FormViewer.AutoFill.Control.ExternalEditor;
using TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.FormViewer.AutoFill;
using Xamarin.Forms;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.AutoFill.Control;
using Presentation.ViewModel.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;

namespace TalreRen.Forms.View.FormViewer.AutoFill {
    public partial class FormAutoFillEditorContentPage : 
        BaseWithBannerContentPage<FormAutoFillEditorViewModel> {
        /// <summary>
        /// The only control view this page owns. It stays set while Content is null, so a later
        /// matching view model can reuse it.
        /// </summary>
        private Xamarin.Forms.View _formViewerControlView;

        public FormAutoFillEditorContentPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before an external control view model appears, or invoking the null
        /// delegate throws.
        /// </summary>
        public Func<ExternalFormAutoFillEditorControlContentView>
            ExternalFormAutoFillEditorControlContentViewFactory { get; set; }

        /// <summary>
        /// Must be assigned before an inline control view model appears, or invoking the null
        /// delegate throws.
        /// </summary>
        public Func<InlineFormAutoFillEditorControlContentView>
            InlineFormAutoFillEditorControlContentViewFactory { get; set; }

        public override void OnRemovedFromNavigationStack() {
            base.OnRemovedFromNavigationStack();

            // Passing null disposes the held view, if it is disposable, and clears the field.
            SwapFormViewerControlReference(null);
        }

        protected override void InitUi(CompositeDisposable disposables) {
            base.InitUi(disposables);

            // WhenAnyValue emits the current value on subscription and again on each change; the
            // subscription ends when the disposables are disposed.
            this.WhenAnyValue(x => x.ViewModel.AutoFillControlViewModel)
                .Subscribe(controlVM => {
                    // Clears what is shown but keeps the held view for reuse.
                    if (controlVM == null) {
                        Content = null;
                        return;
                    }

                    if (controlVM is ExternalFormAutoFillEditorControlViewModel externalControlVM) {
                        // The view builds its web view for the view model it was first given, so it
                        // is only shown again for that view model; another one gets a new view.
                        if (_formViewerControlView is ExternalFormAutoFillEditorControlContentView existingExternalView
                            && existingExternalView.BindingContext == externalControlVM) {
                            Content = existingExternalView;
                            return;
                        }

                        var externalControlView = ExternalFormAutoFillEditorControlContentViewFactory();

                        SwapFormViewerControlReference(externalControlView);

                        Content = externalControlView;

                        externalControlView.BindingContext = externalControlVM;
                    }
                    else if (controlVM is InlineFormAutoFillEditorControlViewModel inlineControlVM) {
                        // Any held inline view is reused for any inline view model by rebinding
                        // it.
                        if (_formViewerControlView is InlineFormAutoFillEditorControlContentView existingInlineView) {
                            Content = existingInlineView;
                            existingInlineView.BindingContext = inlineControlVM;
                            return;
                        }

                        var inlineControlView = InlineFormAutoFillEditorControlContentViewFactory();

                        SwapFormViewerControlReference(inlineControlView);

                        Content = inlineControlView;

                        // Other control view model types match neither branch, leaving Content and
                        // the held view unchanged.
                        inlineControlView.BindingContext = inlineControlVM;
                    }
                })
                .DisposeWith(disposables);
        }

        private void SwapFormViewerControlReference(Xamarin.Forms.View control) {
            // A null field or a view that is not disposable is simply dropped.
            if (_formViewerControlView is IDisposable disposable2)
                disposable2.Dispose();

            _formViewerControlView = control;
        }
    }
}
