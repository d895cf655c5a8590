/*
 * Wraps one issue template for the picker's list. On activation, Date shows the template's
 * received date converted to local time and then formatted, and Message shows its publish message,
 * both set on the main thread scheduler. IsSelected is plain state outside the activation bindings
 * and has an internal setter, so the picker can set it on items that have not been activated. Its
 * [Reactive] change notifications are what the picker's AutoRefresh pipeline listens to.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Issue;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue
{
    public class IssueTemplateViewModel : ActivableBaseViewModel
    {
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDateFormatter _dateFormatter;
        private readonly IIssueTemplate _issueTemplate;

        public IssueTemplateViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDateTimeConverter dateTimeConverter,
            IDateFormatter dateFormatter,
            IIssueTemplate issueTemplate
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            issueTemplate.AssertNotNull(nameof(issueTemplate));

            _dateTimeConverter = dateTimeConverter;
            _dateFormatter = dateFormatter;
            _issueTemplate = issueTemplate;
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The date is converted to local time before formatting, so the formatter only ever
            // sees local values.
            this.WhenAnyValue(x => x._issueTemplate.ReceivedDate)
                .Select(date => _dateFormatter.Format(
                    _dateTimeConverter.ToLocalDateTime(date)))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Date)
                .DisposeWith(disposables);

            // ObserveOn sets the [Reactive] property on the main thread scheduler, where its
            // change notification is raised.
            this.WhenAnyValue(x => x._issueTemplate.PublishMessage)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Message)
                .DisposeWith(disposables);
        }

        [Reactive]
        public string Date { get; private set; }

        [Reactive]
        public string Message { get; private set; }

        [Reactive]
        public bool IsSelected { get; internal set; }

        /// <summary>
        /// The picker reads Id, ReceivedDate and CreatedDate through this property for preselection
        /// and sorting, and passes it on to load the field templates.
        /// </summary>
        internal IIssueTemplate IssueTemplate => _issueTemplate;
    }
}
