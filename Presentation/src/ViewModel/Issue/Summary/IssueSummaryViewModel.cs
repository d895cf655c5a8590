/*
 * Builds the summary header for a single issue from its issue context: title, subtitle, label,
 * status, thumbnail, linked counts and percentage complete, plus a few fixed texts computed on
 * first read. On activation it copies the display settings manager's current settings into
 * IssueDisplaySettings. Each time that object is replaced or raises a property change, it rebuilds
 * every binding through SetupDataBindings. A rebuild subscribes only to the sources whose Show
 * flag is on and sets the hidden text, status and thumbnail properties to null. Every subscription
 * hops to the main thread scheduler before it writes a property.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Contract.Service.LinkField;
using Business.Contract.Extension.Model.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Helper.Issue;
using Presentation.Contract.Manager;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Issue.Summary
{
    public class IssueSummaryViewModel
        : ContextualActivableBaseViewModel<Contract.Context.IIssueContext>,
            IIssueSummaryViewModel
    {
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueHeaderDisplayFieldTemplateHelper _issueHeaderDisplayFieldTemplateHelper;
        private readonly ILinkFieldService _linkFieldService;
        private readonly IIssuePercentageCompleteService _issuePercentageCompleteService;
        private readonly ICreatedByFormatter<IIssue> _createdByFormatter;
        private readonly IDateFormatter _dateFormatter;
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDisplaySettingsManager<IIssueDisplaySettings> _displaySettingsManager;
        /// <summary>
        /// Each Lazy runs its getter once, on first read of its property, so later changes to
        /// Context.Issue, Drawing or Location are not reflected in these texts.
        /// </summary>
        private readonly Lazy<string> _lazyClientId;
        private readonly Lazy<string> _lazyDrawingTitle;
        private readonly Lazy<string> _lazyLocationTitle;
        private readonly Lazy<string> _lazyCreatedBy;
        private readonly Lazy<string> _lazyCreatedDate;
        private readonly Lazy<string> _lazyReceivedDate;

        public IssueSummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            Contract.Context.IIssueContext issueContext,
            IIssueStatusService issueStatusService,
            IIssueHeaderDisplayFieldTemplateHelper issueHeaderDisplayFieldTemplateHelper,
            ILinkFieldService linkFieldService,
            IIssuePercentageCompleteService issuePercentageCompleteService,
            ICreatedByFormatter<IIssue> createdByFormatter,
            IDateFormatter dateFormatter,
            IDateTimeConverter dateTimeConverter,
            IDisplaySettingsManager<IIssueDisplaySettings> displaySettingsManager
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, issueContext)
        {
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(issueHeaderDisplayFieldTemplateHelper));
            linkFieldService.AssertNotNull(nameof(linkFieldService));
            issuePercentageCompleteService.AssertNotNull(nameof(issuePercentageCompleteService));
            createdByFormatter.AssertNotNull(nameof(createdByFormatter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            displaySettingsManager.AssertNotNull(nameof(displaySettingsManager));

            _issueStatusService = issueStatusService;
            _issueHeaderDisplayFieldTemplateHelper = issueHeaderDisplayFieldTemplateHelper;
            _linkFieldService = linkFieldService;
            _issuePercentageCompleteService = issuePercentageCompleteService;
            _createdByFormatter = createdByFormatter;
            _dateFormatter = dateFormatter;
            _dateTimeConverter = dateTimeConverter;
            _displaySettingsManager = displaySettingsManager;

            // The default Lazy mode is thread-safe, so each getter runs at most once even if the
            // view reads it from several threads.
            _lazyClientId = new Lazy<string>(() => Context.Issue.GetClientId());
            _lazyDrawingTitle = new Lazy<string>(GetDrawingTitle);
            _lazyLocationTitle = new Lazy<string>(GetLocationTitle);
            _lazyCreatedBy = new Lazy<string>(GetCreatedBy);
            _lazyCreatedDate = new Lazy<string>(GetCreatedDate);
            _lazyReceivedDate = new Lazy<string>(GetReceivedDate);
        }

        /// <summary>
        /// These pass-through properties raise no change notification, so a view sees whatever
        /// value was computed on first read.
        /// </summary>
        public string DrawingTitle => _lazyDrawingTitle.Value;

        public string LocationTitle => _lazyLocationTitle.Value;

        public string ClientId => _lazyClientId.Value;

        public string CreatedBy => _lazyCreatedBy.Value;

        public string CreatedDate => _lazyCreatedDate.Value;

        public string ReceivedDate => _lazyReceivedDate.Value;

        /// <summary>
        /// The Reactive attribute makes these setters raise change notifications; they are only
        /// written from SetupDataBindings, its subscriptions and UpdateStatus.
        /// </summary>
        [Reactive]
        public string Label { get; private set; }

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public string Subtitle { get; private set; }

        [Reactive]
        public StatusLabel Status { get; private set; }

        [Reactive]
        public IResourceViewModel Thumbnail { get; private set; }

        [Reactive]
        public int LinkedItemCount { get; private set; }

        [Reactive]
        public int LinkedDocumentCount { get; private set; }

        [Reactive]
        public bool PercentageCompleteIsLoading { get; private set; }

        [Reactive]
        public double? PercentageComplete { get; private set; }

        [Reactive]
        public IIssueDisplaySettings IssueDisplaySettings { get; private set; }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Base activation runs first so its own subscriptions exist before these are added to
            // the same disposables.
            base.WhenActivated(disposables);

            // Both sides are typed as the interface, so != compares references: only a different
            // settings object replaces IssueDisplaySettings, and property changes on the same
            // object are handled below instead.
            this.WhenAnyValue(x => x._displaySettingsManager.DisplaySettings)
                .Where(s => s != IssueDisplaySettings)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.IssueDisplaySettings)
                .DisposeWith(disposables);

            // Holds the binding set of the current settings; assigning a new one disposes the
            // previous set after SetupDataBindings has already subscribed the new one.
            var dataBindingSerialDisposable = new SerialDisposable().DisposeWith(disposables);

            // For each non-null settings object this emits it at once (StartWith) and again on
            // each of its property changes, and Switch drops the stream of a replaced object; so
            // turning ShowItemLabel off on the same object rebuilds all bindings and leaves Label
            // null.
            this.WhenAnyValue(x => x.IssueDisplaySettings)
                .Where(s => s != null)
                .Select(displaySettings => displaySettings
                    .FromPropertyChangedPattern()
                    .Select(_ => displaySettings)
                    .StartWith(displaySettings))
                .Switch()
                .Subscribe(issueDisplaySettings =>
                {
                    dataBindingSerialDisposable.Disposable = SetupDataBindings(issueDisplaySettings);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Returns one CompositeDisposable that owns every subscription made for these settings,
        /// including the status service subscription created inside the Lazy below; null settings
        /// yield an empty set.
        /// </summary>
        private IDisposable SetupDataBindings(IIssueDisplaySettings issueDisplaySettings)
        {
            var disposables = new CompositeDisposable();
            if (issueDisplaySettings == null)
            {
                return disposables;
            }

            // When shown, the header field template from the issue's display template is evaluated
            // as an observable and bound to the property; disposing an older binding does not
            // clear the value, so it stays until the new binding emits.
            if (issueDisplaySettings.ShowItemTitle)
            {
                _issueHeaderDisplayFieldTemplateHelper
                    .EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.TitleHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Title)
                    .DisposeWith(disposables);
            }
            else
            {
                Title = null;
            }

            if (issueDisplaySettings.ShowItemSubtitle)
            {
                _issueHeaderDisplayFieldTemplateHelper
                    .EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.SubtitleHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Subtitle)
                    .DisposeWith(disposables);
            }
            else
            {
                Subtitle = null;
            }

            if (issueDisplaySettings.ShowItemLabel)
            {
                _issueHeaderDisplayFieldTemplateHelper
                    .EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.LabelHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Label)
                    .DisposeWith(disposables);
            }
            else
            {
                Label = null;
            }

            // Wrapped in Lazy so the status service is subscribed only when ShowItemStatus is on;
            // the BehaviorSubject starts at null and its source subscription is disposed with this
            // binding set.
            var latestStatusHistory = new Lazy<BehaviorSubject<IIssueStatusHistory>>(() =>
            {
                var subject = new BehaviorSubject<IIssueStatusHistory>(null);
                _issueStatusService
                    .ObserveLatestIssueStatusHistory(Context.Issue)
                    .Subscribe(subject)
                    .DisposeWith(disposables);
                return subject;
            });

            if (issueDisplaySettings.ShowItemStatus)
            {
                // Loading is set only when no status is shown yet, so a rebuild does not replace
                // the last known label with Loading.
                if (Status == null)
                {
                    Status = StatusLabel.Loading;
                }

                // A missing history maps to a null status, which UpdateStatus turns into a null
                // Status.
                latestStatusHistory.Value
                    .Select(h => h?.IssueStatus)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(UpdateStatus)
                    .DisposeWith(disposables);
            }
            else
            {
                Status = null;
            }

            if (issueDisplaySettings.ShowItemThumbnail)
            {
                _issueHeaderDisplayFieldTemplateHelper
                    .EvaluateHeaderDisplayFieldTemplate<IResourceViewModel>(Context, Context.Issue.IssueTemplate.IssueDisplayTemplate.ThumbnailHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Thumbnail)
                    .DisposeWith(disposables);
            }
            else
            {
                Thumbnail = null;
            }

            // One aggregated link subscription feeds both counts when either flag is on; with both
            // flags off the counts keep their last values.
            if (issueDisplaySettings.ShowItemDocumentCount || issueDisplaySettings.ShowItemItemCount)
            {
                // The observable arrives through the out parameter; whatever the call returns is
                // not used.
                _linkFieldService.GetAggregatedLinkAsync(Context.Issue, out DisposableObservable<IAggregatedLink> aggregatedLink);
                aggregatedLink
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(agg =>
                    {
                        // Items are issues plus processes: 3 issue ids and 2 process ids with 4
                        // document ids give LinkedItemCount 5 and LinkedDocumentCount 4.
                        LinkedItemCount = agg.IssueIds.Count + agg.ProcessIds.Count;
                        LinkedDocumentCount = agg.DocumentIds.Count;
                    })
                    .DisposeWith(disposables);
            }

            if (issueDisplaySettings.ShowItemPercentage)
            {
                // Loading is raised before subscribing and cleared by the first delivered value;
                // turning the flag off resets neither this flag nor PercentageComplete.
                PercentageCompleteIsLoading = true;
                _issuePercentageCompleteService
                    .ObservePercentageComplete(Context.Issue)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(percentageComplete =>
                    {
                        PercentageCompleteIsLoading = false;
                        PercentageComplete = percentageComplete;
                    })
                    .DisposeWith(disposables);
            }

            return disposables;
        }

        /// <summary>
        /// A status becomes a StatusLabel built from its title and color; null clears the label.
        /// </summary>
        private void UpdateStatus(IIssueStatus issueStatus)
        {
            Status = issueStatus != null
                ? new StatusLabel(issueStatus.Title, issueStatus.Color)
                : null;
        }

        /// <summary>
        /// The ?? also applies when the drawing exists but its Title is null, giving the localized
        /// placeholder in both cases.
        /// </summary>
        private string GetDrawingTitle()
        {
            return Context.Drawing?.Title ?? Strings.DrawingTitleMissingReadPermissionPlaceholder;
        }

        private string GetLocationTitle()
        {
            // Same fallback as the drawing title, using the location placeholder string.
            return Context.Location?.Title ?? Strings.LocationTitleMissingReadPermissionPlaceholder;
        }

        private string GetCreatedBy()
        {
            // The whole issue goes to the formatter, which decides how the creator is rendered.
            return _createdByFormatter.Format(Context.Issue);
        }

        private string GetCreatedDate()
        {
            // The null-conditionals let a missing context or issue yield null instead of throwing.
            DateTimeOffset? createdDate = Context?.Issue?.CreatedDate;
            // The offset is converted to local date time before formatting; no created date
            // returns null rather than a placeholder.
            return createdDate.HasValue
                ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(createdDate.Value))
                : null;
        }

        private string GetReceivedDate()
        {
            DateTimeOffset? receivedDate = Context?.Issue?.ReceivedDate;
            // Same conversion and null rule as GetCreatedDate, applied to ReceivedDate.
            return receivedDate.HasValue
                ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(receivedDate.Value))
                : null;
        }
    }
}
