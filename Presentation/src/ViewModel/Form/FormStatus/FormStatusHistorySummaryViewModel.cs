/*
 * Shows one status-history entry as a summary row: its date label, status title and color, author
 * text and note. Each of these is copied into a reactive property on the main thread while the
 * view model is active. The bindings are created in WhenActivated and disposed with its
 * disposables, so the properties keep their default values until the first activation.
 * SelectHyperlinkCommand logs the chosen link and opens it through the hyperlink service, and any
 * failure is routed through HandleException.
 */
using Business.Contract.Model.Form.FormStatus;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Service.Hyperlink;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Form.FormStatus
{
    public class FormStatusHistorySummaryViewModel : ActivableBaseViewModel
    {
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly ICreatedByFormatter<IFormStatusHistory> _formStatusHistoryCreatedByFormatter;
        private readonly IHyperlinkService _hyperlinkService;
        /// <summary>
        /// The entry being summarized, fixed for the view model's lifetime and exposed internally
        /// through FormStatusHistory.
        /// </summary>
        private readonly IFormStatusHistory _formStatusHistory;
        private readonly ReactiveCommand<string, Unit> _selectHyperlinkCommand;

        /// <summary>
        /// Stays at its default until the first activation binds it from the entry.
        /// </summary>
        [Reactive] public RecordDateLabel Date { get; private set; }
        [Reactive] public StatusLabel Status { get; private set; }
        [Reactive] public string CreatedBy { get; private set; }
        [Reactive] public string Note { get; private set; }

        public ReactiveCommand<string, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;

        internal IFormStatusHistory FormStatusHistory => _formStatusHistory;

        public FormStatusHistorySummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            ICreatedByFormatter<IFormStatusHistory> formStatusHistoryCreatedByFormatter,
            IHyperlinkService hyperlinkService,
            IFormStatusHistory formStatusHistory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            formStatusHistoryCreatedByFormatter.AssertNotNull(nameof(formStatusHistoryCreatedByFormatter));
            formStatusHistory.AssertNotNull(nameof(formStatusHistory));

            _recordDateLabelConverter = recordDateLabelConverter;
            _formStatusHistoryCreatedByFormatter = formStatusHistoryCreatedByFormatter;
            _hyperlinkService = hyperlinkService;
            _formStatusHistory = formStatusHistory;

            // The command parameter is the link text itself, and it is recorded in the user event
            // before the link is opened.
            _selectHyperlinkCommand = ReactiveCommand.CreateFromTask(async (string hyperlink) =>
            {
                EventTracker.UserEvent($"Select hyperlink: {hyperlink}");

                await _hyperlinkService.OpenLinkAsync(hyperlink);
            }).HandleException(this);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The date label is produced from the entry by the injected converter; like every
            // binding below, it switches to the main-thread scheduler before assigning the
            // property.
            _formStatusHistory.ToObservableRecordDateLabel(_recordDateLabelConverter)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);

            // Title and color are merged into one StatusLabel, so a change to either one rebuilds
            // the label; for example, a new color with an unchanged title still yields a fresh
            // StatusLabel.
            _formStatusHistory.WhenAnyValue(h => h.FormStatus.Title, h => h.FormStatus.Color, (title, color) => new { title, color })
                .Select(x => new StatusLabel(x.title, x.color))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Status)
                .DisposeWith(disposables);

            // The author text is formatted from the whole entry by the injected formatter rather
            // than read from a single property.
            this.WhenAnyValue(h => h._formStatusHistory)
                .Select(_formStatusHistoryCreatedByFormatter.Format)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CreatedBy)
                .DisposeWith(disposables);

            // The note is copied from the entry's Note property as is, without formatting.
            _formStatusHistory.WhenAnyValue(h => h.Note)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Note)
                .DisposeWith(disposables);
        }
    }
}
