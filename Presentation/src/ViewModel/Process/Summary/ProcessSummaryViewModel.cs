using System;
using System.Linq;
using Autofac;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Extension.Model.Process;
using Business.Contract.Model;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Process;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Location;
using Business.Contract.Service.Process;
using Presentation.Contract.Helper.Process;
using Presentation.Contract.Context;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Manager;
using Presentation.Contract.Converter.DateTime;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.Common;
using Business.Contract.Service.LinkField;
using Business.Contract.Service.ItemPercentageComplete;
using Business.Contract.Model.Form.FormStatus;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Process.Summary
{
    using static global::Common.Reactive.Extensions.INotifyPropertyChangedExtensions;

    /// <summary>
    /// A summary view model for a Process.
    /// </summary>
    public class ProcessSummaryViewModel : ContextualActivableBaseViewModel<IProcessContext>, IProcessSummaryViewModel
    {
        /// <summary>
        /// The process status service for the current process
        /// </summary>
        private readonly IProcessStatusService _processStatusService;

        /// <summary>
        /// The process header display field template helper for the current process type
        /// </summary>
        private readonly IProcessHeaderDisplayFieldTemplateHelper _processHeaderDisplayFieldTemplateHelper;
        private readonly IProcessPercentageCompleteService _processPercentageCompleteService;

        /// <summary>
        /// The link field service
        /// </summary>
        private readonly ILinkFieldService _linkFieldService;

        /// <summary>
        /// The created by formatter
        /// </summary>
        private readonly ICreatedByFormatter<IProcess> _createdByFormatter;

        /// <summary>
        /// The formatter for dates
        /// </summary>
        private readonly IDateFormatter _dateFormatter;

        /// <summary>
        /// The date time to date converter
        /// </summary>
        private readonly IDateTimeConverter _dateTimeConverter;

        /// <summary>
        /// The process display settings manager
        /// </summary>
        private readonly IDisplaySettingsManager<IProcessDisplaySettings> _displaySettingsManager;

        /// <summary>
        /// The client id.
        /// </summary>
        private readonly Lazy<string> _lazyClientId;

        /// <summary>
        /// The drawing title.
        /// </summary>
        private readonly Lazy<string> _lazyDrawingTitle;

        /// <summary>
        /// The location title.
        /// </summary>
        private readonly Lazy<string> _lazyLocationTitle;

        /// <summary>
        /// The created by.
        /// </summary>
        private readonly Lazy<string> _lazyCreatedBy;

        /// <summary>
        /// The created date.
        /// </summary>
        private readonly Lazy<string> _lazyCreatedDate;

        /// <summary>
        /// The received date.
        /// </summary>
        private readonly Lazy<string> _lazyReceivedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSummaryViewModel"/> class.
        /// </summary>
        public ProcessSummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProcessContext processContext,
            IProcessStatusService processStatusService,
            IProcessHeaderDisplayFieldTemplateHelper processHeaderDisplayFieldTemplateHelper,
            IProcessPercentageCompleteService processPercentageCompleteService,
            ILinkFieldService linkFieldService,
            ICreatedByFormatter<IProcess> createdByFormatter,
            IDateFormatter dateFormatter,
            IDateTimeConverter dateTimeConverter,
            IDisplaySettingsManager<IProcessDisplaySettings> displaySettingsManager
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, processContext)
        {
            processStatusService.AssertNotNull(nameof(processStatusService));
            processHeaderDisplayFieldTemplateHelper.AssertNotNull(nameof(processHeaderDisplayFieldTemplateHelper));
            processPercentageCompleteService.AssertNotNull(nameof(processPercentageCompleteService));
            linkFieldService.AssertNotNull(nameof(linkFieldService));
            createdByFormatter.AssertNotNull(nameof(createdByFormatter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            displaySettingsManager.AssertNotNull(nameof(displaySettingsManager));

            _processStatusService = processStatusService;
            _processHeaderDisplayFieldTemplateHelper = processHeaderDisplayFieldTemplateHelper;
            _processPercentageCompleteService = processPercentageCompleteService;
            _linkFieldService = linkFieldService;
            _createdByFormatter = createdByFormatter;
            _dateFormatter = dateFormatter;
            _dateTimeConverter = dateTimeConverter;
            _displaySettingsManager = displaySettingsManager;

            _lazyClientId = new Lazy<string>(() => Context.Process.GetClientId());
            _lazyDrawingTitle = new Lazy<string>(AcquireDrawingTitle);
            _lazyLocationTitle = new Lazy<string>(AcquireLocationTitle);
            _lazyCreatedBy = new Lazy<string>(AcquireCreatedBy);
            _lazyCreatedDate = new Lazy<string>(AcquireCreatedDate);
            _lazyReceivedDate = new Lazy<string>(AcquireReceivedDate);
        }

        /// <summary>
        /// Gets the drawing title of the context drawing.
        /// </summary>
        /// <value>The drawing title.</value>
        public string DrawingTitle
        {
            get
            {
                // Lazy computes the value on first read and caches it. Later changes to the
                // context are not reflected in this property.
                return _lazyDrawingTitle.Value;
            }
        }

        /// <summary>
        /// Gets the location title of the context location.
        /// </summary>
        /// <value>The location title.</value>
        public string LocationTitle
        {
            get
            {
                return _lazyLocationTitle.Value;
            }
        }

        /// <summary>
        /// Gets the client id of the process.
        /// </summary>
        public string ClientId
        {
            get
            {
                return _lazyClientId.Value;
            }
        }

        /// <summary>
        /// Gets the created by information.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return _lazyCreatedBy.Value;
            }
        }

        /// <summary>
        /// Gets the created date.
        /// </summary>
        public string CreatedDate
        {
            get
            {
                return _lazyCreatedDate.Value;
            }
        }

        /// <summary>
        /// Gets the received date.
        /// </summary>
        public string ReceivedDate
        {
            get
            {
                return _lazyReceivedDate.Value;
            }
        }

        /// <summary>
        /// Gets the title of the process as presented by the significant form.
        /// </summary>
        [Reactive]
        public string Title { get; private set; }

        /// <summary>
        /// Gets the subtitle of the process as presented by the significant form.
        /// </summary>
        [Reactive]
        public string Subtitle { get; private set; }

        /// <summary>
        /// Gets the label of the process as presented by the significant form.
        /// </summary>
        [Reactive]
        public string Label { get; private set; }

        /// <summary>
        /// Gets the thumbnail of the process as presented by the significant form.
        /// </summary>
        /// <value>The thumbnail.</value>
        [Reactive]
        public IResourceViewModel Thumbnail { get; private set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        [Reactive]
        public StatusLabel Status { get; private set; }

        /// <summary>
        /// Gets the significant form title.
        /// </summary>
        /// <value>The significant form title.</value>
        [Reactive]
        public string SignificantFormTitle { get; private set; }

        /// <summary>
        /// Gets the linked item count.
        /// </summary>
        [Reactive]
        public int LinkedItemCount { get; private set; }

        /// <summary>
        /// Gets the linked document count.
        /// </summary>
        [Reactive]
        public int LinkedDocumentCount { get; private set; }

        /// <summary>
        /// Gets the process display settings.
        /// </summary>
        [Reactive]
        public IProcessDisplaySettings ProcessDisplaySettings { get; private set; }

        /// <summary>
        /// Aquires if the percentage complete is loading.
        /// </summary>
        [Reactive]
        public bool PercentageCompleteIsLoading { get; private set; }

        /// <summary>
        /// Gets the percentage complete of the process.
        /// </summary>
        [Reactive]
        public double? PercentageComplete { get; private set; }

        /// <summary>
        /// Whens the activated.
        /// </summary>
        /// <param name="disposables">Disposables.</param>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // The base activation runs first. The settings manager's value is then mirrored into
            // ProcessDisplaySettings only when the reference differs. Each settings object,
            // including its own property changes, rebuilds the bindings through the serial
            // disposable below.
            base.WhenActivated(disposables);

            //Keep the process display settings updated
            this.WhenAnyValue(x => x._displaySettingsManager.DisplaySettings)
                .Where(s => s != ProcessDisplaySettings)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ProcessDisplaySettings)
                .DisposeWith(disposables);

            // Assigning a new disposable here disposes the previous one first. A change to the
            // display settings therefore tears down the old bindings before the new set takes
            // over, so only one set is ever live. The serial holder is itself disposed on
            // deactivation.
            var dataBindingSerialDisposable = new SerialDisposable().DisposeWith(disposables);

            //Whenever the display settings change
            this.WhenAnyValue(x => x.ProcessDisplaySettings)
                .Where(s => s != null)
                .Select(displaySettings => displaySettings.FromPropertyChangedPattern().Select(_ => displaySettings).StartWith(displaySettings))
                .Switch()
                .Subscribe(processDisplaySettings =>
                {
                    //swap out the databindings
                    dataBindingSerialDisposable.Disposable = SetupDataBindings(processDisplaySettings);
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Setups the data bindings.
        /// </summary>
        /// <returns>The data bindings.</returns>
        /// <param name="processDisplaySettings">Process display settings.</param>
        private IDisposable SetupDataBindings(IProcessDisplaySettings processDisplaySettings)
        {
            // This composite owns every subscription created in this method. The caller disposes
            // it when the settings change or the view deactivates.
            var compositeDisposable = new CompositeDisposable();

            // An empty composite is still returned so the serial swap disposes the old bindings.
            // The displayed properties keep whatever values they last had.
            if(processDisplaySettings == null)
            {
                return compositeDisposable;
            }

            // Each part either binds to its live source or is cleared. A part that gets hidden
            // then shows nothing rather than a value that no longer updates.
            if (processDisplaySettings.ShowItemTitle)
            {
                _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.TitleHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Title)
                    .DisposeWith(compositeDisposable);
            }
            else
            {
                // The binding for this part was disposed with the previous composite, so the stale
                // value is cleared by hand.
                Title = null;
            }

            if (processDisplaySettings.ShowItemSubtitle)
            {
                _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.SubtitleHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Subtitle)
                    .DisposeWith(compositeDisposable);
            }
            else
            {
                Subtitle = null;
            }

            if (processDisplaySettings.ShowItemLabel)
            {
                _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<string>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.LabelHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Label)
                    .DisposeWith(compositeDisposable);
            }
            else
            {
                Label = null;
            }

            if (processDisplaySettings.ShowItemStatus)
            {
                // Loading is shown only when there is no status yet. Rebinding after a settings
                // change keeps the last known status on screen instead of flashing back to
                // Loading.
                if (Status == null)
                    Status = StatusLabel.Loading;

                // UpdateStatus also sets SignificantFormTitle, so the form title only refreshes
                // while the status part is shown.
                compositeDisposable
                    .Add(_processStatusService.ObserveLatestProcessStatus(Context.Process)
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Subscribe(UpdateStatus));
            }
            else
            {
                Status = null;
            }

            if (processDisplaySettings.ShowItemThumbnail)
            {
                _processHeaderDisplayFieldTemplateHelper.EvaluateHeaderDisplayFieldTemplate<IResourceViewModel>(Context, Context.Process.ProcessTemplate.ProcessDisplayTemplate.ThumbnailHeaderFieldTemplate)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Thumbnail)
                    .DisposeWith(compositeDisposable);
            }
            else
            {
                Thumbnail = null;
            }

            if (processDisplaySettings.ShowItemDocumentCount
                || processDisplaySettings.ShowItemItemCount)
            {
                // The observable comes back through the out parameter. Only its subscription is
                // tracked, so it stops when the composite is disposed.
                _linkFieldService.GetAggregatedLinkAsync(Context.Process, out var aggregatedLink);
                aggregatedLink
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(agg =>
                    {
                        LinkedItemCount = agg.IssueIds.Count + agg.ProcessIds.Count;
                        LinkedDocumentCount = agg.DocumentIds.Count;
                    })
                    .DisposeWith(compositeDisposable);
            }

            if (processDisplaySettings.ShowItemPercentage)
            {
                // The flag is raised before subscribing and cleared on the first value. If the
                // service never emits, it stays true.
                PercentageCompleteIsLoading = true;
                _processPercentageCompleteService.ObservePercentageComplete(Context.Process)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(percentageComplete =>
                    {
                        PercentageCompleteIsLoading = false;
                        PercentageComplete = percentageComplete;
                    })
                    .DisposeWith(compositeDisposable);
            }

            return compositeDisposable;
        }

        /// <summary>
        /// Updates the status.
        /// </summary>
        /// <param name="processVirtualStatus">Process virtual status.</param>
        private void UpdateStatus(IProcessVirtualStatus processVirtualStatus)
        {
            // A null status clears the label rather than leaving Loading in place.
            Status = processVirtualStatus != null
                ? new StatusLabel(processVirtualStatus.Title, processVirtualStatus.Color)
                : null;

            // Either the status or its significant form may be null, and both yield a null title.
            // A present form is expected to carry a FormTemplate.
            SignificantFormTitle = processVirtualStatus?.SignificantForm?.FormTemplate.Title;
        }

        /// <summary>
        /// Aquires the drawing title.
        /// </summary>
        /// <returns>The drawing title.</returns>
        private string AcquireDrawingTitle()
        {
            // A missing drawing in the context is shown as the missing-read-permission placeholder
            // rather than an empty title.
            return Context.Drawing?.Title
                ?? Strings.DrawingTitleMissingReadPermissionPlaceholder;
        }

        /// <summary>
        /// Accquires the location title.
        /// </summary>
        /// <returns>The location title.</returns>
        private string AcquireLocationTitle()
        {
            // As with the drawing, a missing location shows the missing-read-permission
            // placeholder.
            return Context.Location?.Title
                ?? Strings.LocationTitleMissingReadPermissionPlaceholder;
        }

        private string AcquireCreatedBy()
        {
            return _createdByFormatter.Format(Context.Process);
        }

        private string AcquireCreatedDate()
        {
            // The pattern match rejects a missing context, process or date and yields null. A
            // present date is converted to local time before it is formatted.
            return Context?.Process?.CreatedDate is DateTimeOffset date
                ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(date))
                : null;
        }

        private string AcquireReceivedDate()
        {
            // Same rule as the created date: null when absent, otherwise formatted in local time.
            return Context?.Process?.ReceivedDate is DateTimeOffset date
                ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime(date))
                : null;
        }
    }
}
