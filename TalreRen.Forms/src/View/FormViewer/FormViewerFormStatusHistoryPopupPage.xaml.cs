/*
 * A popup page that merges two warning sources into one stream: its view model's own warning and
 * the warning of a nested change-status view model. InitUi watches both and pushes the chosen
 * message into a subject, which outside code reads through AgrgregatedWarningMessage.
 */
using System;
using System.Reactive.Subjects;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.FormViewer;
using ReactiveUI;
using System.Reactive.Disposables;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormViewerFormStatusHistoryPopupPage : Base.BasePopupPage<FormViewerFormStatusHistoryViewModel>
    {
        private readonly ISubject<InformativeMessage> _aggregatedWarningMessageSubject;

        public FormViewerFormStatusHistoryPopupPage()
        {
            _aggregatedWarningMessageSubject = new Subject<InformativeMessage>();
            InitializeComponent();
        }

        /// <summary>
        /// Exposed only as IObservable, so subscribers can read messages but cannot push their own
        /// into the subject.
        /// </summary>
        public IObservable<InformativeMessage> AgrgregatedWarningMessage => _aggregatedWarningMessageSubject;

        protected override void InitUi(CompositeDisposable disposables)
        {
            base.InitUi(disposables);

            // Re-evaluates on any change of the three values; the subscription lives until the
            // disposables set is disposed.
            this.WhenAnyValue(x => x.ViewModel.WarningMessage,
                x => x.ViewModel.FormViewerChangeFormStatusViewModel,
                x => x.ViewModel.FormViewerChangeFormStatusViewModel.WarningMessage,
                (vmMessage, formViewerChangeFormStatusVM, formViewerChangeFormStatusVMMessage) =>
                {
                    // The nested message wins only when both the nested view model and its message
                    // are non-null; otherwise the page's own message is emitted, even if null.
                    if (formViewerChangeFormStatusVM == null || formViewerChangeFormStatusVMMessage == null)
                    {
                        return vmMessage;
                    }
                    return formViewerChangeFormStatusVMMessage;
                }).Subscribe(_aggregatedWarningMessageSubject)
                .DisposeWith(disposables);
        }
    }
}
