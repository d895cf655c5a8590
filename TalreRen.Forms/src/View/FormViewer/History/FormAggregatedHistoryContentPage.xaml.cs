/*
 * Shows a form's aggregated history in a bottom sheet and hosts a swappable control view that
 * displays the selected history entry. Selecting an item expands the sheet, and interacting with
 * the control collapses it again. The page tracks the current control in one field. Every swap
 * disposes the old control if it is disposable and removes its interaction handler before the new
 * control is stored. The control view model's ControlIsVisible flag follows the page's
 * IsDisplayed, both when a control is attached and whenever IsDisplayed changes.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.FormViewer.History.Control;
using Presentation.ViewModel.FormViewer.History.Control.External;
using Presentation.ViewModel.FormViewer.History.Control.Inline;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.FormViewer.History.Control;
using TalreRen.Forms.View.FormViewer.History.Control.External;
using TalreRen.Forms.View.FormViewer.History.Control.Inline;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormAggregatedHistoryContentPage : BaseWithBannerContentPage<FormAggregatedHistoryViewModel>
    {
        /// <summary>
        /// The control currently placed in the content view, owned by this page until
        /// SwapFormViewerControlReference replaces or releases it.
        /// </summary>
        private Xamarin.Forms.View _formViewerControlView;

        public FormAggregatedHistoryContentPage()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Null selections are filtered out, and the UI change is marshalled to the main
            // thread, so the sheet only opens for an actual selected item.
            this.WhenAnyValue(x => x.ViewModel.SelectedItem)
                .Where(i => i != null)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(item =>
                {
                    AggregatedHistoryContentView.BottomSheetView.IsExpanded = true;
                })
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.ViewModel.FormViewerControlViewModel)
                .Subscribe((BaseFormHistoryControlViewModel? controlVM) =>
                {
                    // With no view model the content view is cleared and the previous control is
                    // released.
                    if (controlVM is null)
                    {
                        AggregatedHistoryContentView.HistoryContentView = null;
                        SwapFormViewerControlReference(null);
                    }

                    // Swap the form viewer control view if required. An external control builds its
                    // web view for the view model it was first given, so each one gets a new control.
                    if (controlVM is ExternalFormHistoryControlViewModel externalVM)
                    {
                        // A new external control is built every time, even when the current one is
                        // already external.
                        var control = ExternalFormHistoryControlContentViewFactory();
                        control.IsInteractedWith += ControlOnIsInteractedWith;
                        // The old control is released before the new one is placed, so only the
                        // new control's interaction event is subscribed.
                        SwapFormViewerControlReference(control);
                        AggregatedHistoryContentView.HistoryContentView = control;

                        // The binding context is set last, after the control is hooked up and
                        // placed in the content view.
                        control.BindingContext = externalVM;
                    }
                    else if (controlVM is InlineFormHistoryControlViewModel inlineVM
                             && _formViewerControlView is not InlineFormHistoryControlContentView)
                    {
                        // An inline control is only created when the current one is not inline;
                        // otherwise the existing one is reused below.
                        var control = InlineFormHistoryControlContentViewFactory();
                        control.IsInteractedWith += ControlOnIsInteractedWith;
                        SwapFormViewerControlReference(control);
                        AggregatedHistoryContentView.HistoryContentView = control;

                        control.BindingContext = inlineVM;
                    }
                    else if (controlVM is InlineFormHistoryControlViewModel)
                    {
                        // Reuse case: the current control is already inline, so only its binding
                        // context changes.
                        _formViewerControlView.BindingContext = controlVM;
                    }

                    if (controlVM is not null)
                    {
                        // A control attached while the page is hidden starts with ControlIsVisible
                        // false.
                        controlVM.ControlIsVisible = IsDisplayed;
                    }
                })
                .DisposeWith(disposables);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Keeps the attached control view model's visibility in step when the page is shown or
            // hidden.
            if (propertyName == BasePopupPage.IsDisplayedProperty.PropertyName)
            {
                if (ViewModel?.FormViewerControlViewModel is not null)
                {
                    ViewModel.FormViewerControlViewModel.ControlIsVisible = IsDisplayed;
                }
            }
        }

        /// <inheritdoc />
        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();

            // Leaving the navigation stack disposes and unhooks the current control, leaving the
            // field null.
            SwapFormViewerControlReference(null);
        }

        /// <summary>
        /// Must be set before an external control view model arrives, since it is invoked without a
        /// null check.
        /// </summary>
        public Func<ExternalFormHistoryControlContentView> ExternalFormHistoryControlContentViewFactory
        {
            get;
            set;
        }

        public Func<InlineFormHistoryControlContentView> InlineFormHistoryControlContentViewFactory
        {
            get;
            set;
        }

        private void SwapFormViewerControlReference(Xamarin.Forms.View? control)
        {
            // Passing null simply releases the current control; the old control's handler is
            // removed so it can no longer collapse the sheet.
            if (_formViewerControlView is IDisposable disposableControl)
            {
                disposableControl.Dispose();
            }

            if (_formViewerControlView is IFormHistoryControlView viewControl)
            {
                viewControl.IsInteractedWith -= ControlOnIsInteractedWith;
            }

            _formViewerControlView = control;
        }

        private void ControlOnIsInteractedWith(object? sender, EventArgs e)
        {
            // Collapses the sheet when the user interacts with the control, undoing the expansion
            // triggered by selection.
            AggregatedHistoryContentView.BottomSheetView.IsExpanded = false;
        }
    }
}
