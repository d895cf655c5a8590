/*
 * Presents one entry of an issue's status history: its date label, status title and colour,
 * creator text and note. It also offers a command that opens a given hyperlink. Display properties
 * are bound only while the view model is active. WhenActivated subscribes each property to the
 * history entry, moves results onto the main-thread scheduler, and adds the subscriptions to the
 * activation's disposables, so they end on deactivation and are rebuilt on the next activation.
 * The entry is fixed at construction and exposed internally.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model.Issue.Status;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.RecordDateLabel;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Service.Hyperlink;

namespace Presentation.ViewModel.Issue.Detail
{
    public class IssueStatusHistoryViewModel : ActivableBaseViewModel
    {
        private readonly IIssueStatusHistory _issueStatusHistory;
        private readonly IRecordDateLabelConverter<RecordDateLabel> _recordDateLabelConverter;
        private readonly ICreatedByFormatter<IIssueStatusHistory> _issueStatusHistoryCreatedByFormatter;
        private readonly IHyperlinkService _hyperlinkService;

        private readonly ReactiveCommand<string, Unit> _selectHyperlinkCommand;

        /// <summary>
        /// These display properties stay at their default values until the first activation,
        /// because only the bindings in WhenActivated assign them.
        /// </summary>
        [Reactive]
        public RecordDateLabel Date { get; private set; }

        [Reactive]
        public StatusLabel Status { get; private set; }

        [Reactive]
        public string CreatedBy { get; private set; }

        [Reactive]
        public string Note { get; private set; }

        public ReactiveCommand<string, Unit> SelectHyperlinkCommand => _selectHyperlinkCommand;

        public IssueStatusHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueStatusHistory issueStatusHistory,
            IRecordDateLabelConverter<RecordDateLabel> recordDateLabelConverter,
            ICreatedByFormatter<IIssueStatusHistory> issueStatusHistoryCreatedByFormatter,
            IHyperlinkService hyperlinkService)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            issueStatusHistory.AssertNotNull(nameof(issueStatusHistory));
            recordDateLabelConverter.AssertNotNull(nameof(recordDateLabelConverter));
            issueStatusHistoryCreatedByFormatter.AssertNotNull(nameof(issueStatusHistoryCreatedByFormatter));
            hyperlinkService.AssertNotNull(nameof(hyperlinkService));

            _issueStatusHistory = issueStatusHistory;
            _recordDateLabelConverter = recordDateLabelConverter;
            _issueStatusHistoryCreatedByFormatter = issueStatusHistoryCreatedByFormatter;
            _hyperlinkService = hyperlinkService;

            // Records a user event naming the link before opening it. The command is passed
            // through HandleException with this view model, so a failing open goes through that
            // handling instead of surfacing raw from the command.
            _selectHyperlinkCommand = ReactiveCommand.CreateFromTask<string>(
                async (hyperlink) =>
                {
                    EventTracker.UserEvent($"Select hyperlink: {hyperlink}");

                    await _hyperlinkService.OpenLinkAsync(hyperlink);
                })
                .HandleException(this);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Runs the base activation before these bindings are added to the same disposables.
            base.WhenActivated(disposables);

            // The converter turns the entry into an observable label, so the date can update while
            // the view model is active instead of being computed once.
            _issueStatusHistory
                    .ToObservableRecordDateLabel(_recordDateLabelConverter)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Date)
                    .DisposeWith(disposables);

            // Uses the nested property chain IssueStatus.Title and IssueStatus.Color, so a change
            // to either value, or to IssueStatus itself, yields a new StatusLabel.
            _issueStatusHistory
                    .WhenAnyValue(h => h.IssueStatus.Title, h => h.IssueStatus.Color, (title, color) => new { title, color })
                    .Select(x => new StatusLabel(x.title, x.color))
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Status)
                    .DisposeWith(disposables);

            // This observes a readonly field of this view model, so it emits only the initial
            // entry. CreatedBy is therefore formatted once per activation and is not refreshed
            // when the entry's own properties change.
            this
                .WhenAnyValue(h => h._issueStatusHistory)
                .Select(_issueStatusHistoryCreatedByFormatter.Format)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.CreatedBy)
                .DisposeWith(disposables);

            // Note mirrors the entry's Note property directly, with no formatting.
            _issueStatusHistory
                .WhenAnyValue(h => h.Note)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Note)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Gives same-assembly code the history entry this view model was built for.
        /// </summary>
        internal IIssueStatusHistory IssueStatusHistory => _issueStatusHistory;
    }
}
