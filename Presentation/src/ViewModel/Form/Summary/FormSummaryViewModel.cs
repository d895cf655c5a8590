/*
 * Shows a summary of the form held by the context: creator, created and received dates, template
 * title, status label, first-page thumbnail, linked item and document counts, and percentage
 * complete. The text values are built once, on first read, through Lazy fields. The observable
 * properties are filled by service streams that run only while the view model is active. On
 * activation it follows the display settings and every property change on them, and each change
 * disposes the previous bindings and rebuilds them in SetupDataBindings, which subscribes only to
 * the streams whose flags are on. Every result moves to the main thread scheduler before it is
 * assigned.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Resource;
using Business.Contract.Service.Form;
using Business.Contract.Service.LinkField;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.Converter.DateTime;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter;
using Presentation.Contract.Formatter.CreatedBy;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Manager;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Resource;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Common.Reactive.Extensions;
using System.Reactive.Subjects;
using Business.Contract.Model.Form.FormStatus;

namespace Presentation.ViewModel.Form.Summary
{
    public class FormSummaryViewModel : ContextualActivableBaseViewModel<IFormContext>, IFormSummaryViewModel
    {
        private readonly Func<IResource, ResourceViewModel> _resourceViewModelFactory;

        private readonly IFormService _formService;
        private readonly IFormStatusService _formStatusService;
        private readonly ILinkFieldService _linkFieldService;
        private readonly ICreatedByFormatter<IForm> _createdByFormatter;
        private readonly IDateFormatter _dateFormatter;
        private readonly IDateTimeConverter _dateTimeConverter;
        private readonly IDisplaySettingsManager<IFormDisplaySettings> _displaySettingsManager;
        private readonly IFormPercentageCompleteService _formPercentageCompleteService;

        #region Computed Properties

        /// <summary>
        /// Each Lazy runs its factory on first access and caches the string, so later changes to
        /// the form's creator or dates are not reflected.
        /// </summary>
        private readonly Lazy<string> _lazyCreatedBy;

        public string CreatedBy => _lazyCreatedBy.Value;

        private readonly Lazy<string> _lazyCreatedDate;

        public string CreatedDate => _lazyCreatedDate.Value;

        private readonly Lazy<string> _lazyReceivedDate;

        public string ReceivedDate => _lazyReceivedDate.Value;

        /// <summary>
        /// Unlike the lazy values, this is read on every access and has no null checks, so
        /// Context.Form.FormTemplate must be set.
        /// </summary>
        public string TemplateTitle => Context.Form.FormTemplate.Title;
        #endregion

        #region Observable Properties

        /// <summary>
        /// StatusLabel.Loading is the placeholder until the first status history arrives, and null
        /// means the status is hidden.
        /// </summary>
        [Reactive]
        public StatusLabel Status { get; private set; }

        [Reactive]
        public IResourceViewModel Thumbnail { get; private set; }

        [Reactive]
        public int LinkedItemCount { get; private set; }

        [Reactive]
        public int LinkedDocumentCount { get; private set; }

        [Reactive]
        public IFormDisplaySettings FormDisplaySettings { get; private set; }

        /// <summary>
        /// Set true when the percentage stream is subscribed and false at its first value, so it
        /// stays true if the stream never emits.
        /// </summary>
        [Reactive]
        public bool PercentageCompleteIsLoading { get; private set; }

        [Reactive]
        public double? PercentageComplete { get; private set; }

        #endregion

        public FormSummaryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IFormContext formContext,
            Func<IResource, ResourceViewModel> resourceViewModelFactory,
            IFormService formService,
            IFormStatusService formStatusService,
            IFormPercentageCompleteService formPercentageCompleteService,
            ILinkFieldService linkFieldService,
            ICreatedByFormatter<IForm> createdByFormatter,
            IDateFormatter dateFormatter,
            IDateTimeConverter dateTimeConverter,
            IDisplaySettingsManager<IFormDisplaySettings> displaySettingsManager
            ) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            formService.AssertNotNull(nameof(formService));
            formStatusService.AssertNotNull(nameof(formStatusService));
            formPercentageCompleteService.AssertNotNull(nameof(formPercentageCompleteService));
            linkFieldService.AssertNotNull(nameof(linkFieldService));
            createdByFormatter.AssertNotNull(nameof(createdByFormatter));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            dateTimeConverter.AssertNotNull(nameof(dateTimeConverter));
            displaySettingsManager.AssertNotNull(nameof(displaySettingsManager));

            _resourceViewModelFactory = resourceViewModelFactory;
            _formService = formService;
            _formStatusService = formStatusService;
            _formPercentageCompleteService = formPercentageCompleteService;
            _linkFieldService = linkFieldService;
            _createdByFormatter = createdByFormatter;
            _dateFormatter = dateFormatter;
            _dateTimeConverter = dateTimeConverter;
            _displaySettingsManager = displaySettingsManager;

            // Takes a snapshot of the current settings so that the filter in WhenActivated does
            // not re-assign the same instance.
            FormDisplaySettings = _displaySettingsManager.DisplaySettings;

            Status = StatusLabel.Loading;

            // Context.Form is passed to the formatter without a null guard, unlike the two date
            // factories.
            _lazyCreatedBy = new Lazy<string>(() =>
                _createdByFormatter.Format(Context.Form)
            );
            _lazyCreatedDate = new Lazy<string>(() =>
            {
                // The null-conditional chain yields null when the context, form or date is
                // missing, and after the null check the cast unwraps the nullable value.
                var createdDate = Context?.Form?.CreatedDate;
                return createdDate != null
                    ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime((DateTimeOffset)createdDate))
                    : null;
            });
            _lazyReceivedDate = new Lazy<string>(() =>
            {
                var receivedDate = Context?.Form?.ReceivedDate;
                return receivedDate != null
                    ? _dateFormatter.Format(_dateTimeConverter.ToLocalDateTime((DateTimeOffset)receivedDate))
                    : null;
            });
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Follows the manager's DisplaySettings, and the reference comparison drops the
            // instance this view model already holds.
            this.WhenAnyValue(x => x._displaySettingsManager.DisplaySettings)
                .Where(s => s != FormDisplaySettings)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.FormDisplaySettings)
                .DisposeWith(disposables);

            // Assigning a new Disposable disposes the one it replaces, so only one set of bindings
            // is live at a time, and all of them end when the view model is deactivated.
            var dataBindingSerialDisposable = new SerialDisposable()
                .DisposeWith(disposables);

            // For each non-null settings object, this emits that object at once and again on each
            // of its property changes. Switch drops the stream of the previous object, so if
            // settings A are replaced by B, changes on A no longer cause a rebuild.
            this.WhenAnyValue(x => x.FormDisplaySettings)
                .Where(s => s != null)
                .Select(displaySettings => displaySettings
                    .FromPropertyChangedPattern()
                    .Select(_ => displaySettings)
                    .StartWith(displaySettings)
                )
                .Switch()
                .Subscribe(formDisplaySettings =>
                {
                    // The whole set is rebuilt on every change, so turning ShowFormThumbnail on
                    // again fetches the page templates again.
                    dataBindingSerialDisposable.Disposable = SetupDataBindings(formDisplaySettings);
                })
                .DisposeWith(disposables);
        }

        private IDisposable SetupDataBindings(IFormDisplaySettings formDisplaySettings)
        {
            var disposables = new CompositeDisposable();

            // Returning an empty composite gives the serial disposable something to hold and later
            // dispose.
            if (formDisplaySettings == null)
            {
                return disposables;
            }

            if (formDisplaySettings.ShowFormStatus)
            {
                // ??= restores Loading only when the status was hidden, that is null, and keeps
                // the last label when the bindings are rebuilt while the status is shown.
                Status ??= StatusLabel.Loading;

                // Each latest status history entry becomes a label made from the status title and
                // color.
                _formStatusService.ObserveLatestFormStatusHistory(Context.Form)
                    .Select(x => new StatusLabel(x.FormStatus.Title, x.FormStatus.Color))
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Status)
                    .DisposeWith(disposables);
            }
            else
            {
                Status = null;
            }

            if (formDisplaySettings.ShowFormThumbnail)
            {
                // Takes the image of the template with the lowest Page. For pages 3, 1 and 2 it
                // uses page 1. With no templates, or no image, the thumbnail is null.
                _formService.GetFormPageTemplatesAsync(Context.Form.FormTemplate)
                    .ToObservable()
                    .Select(pageTemplates =>
                    {
                        var resource = pageTemplates
                            .OrderBy(x => x.Page)
                            .FirstOrDefault()?
                            .FormPageTemplateImageResource;
                        // The resource view model is disposed with this set of bindings, so a
                        // rebuild disposes the previous thumbnail's view model.
                        return resource != null
                            ? _resourceViewModelFactory.Invoke(resource)
                                .DisposeWith(disposables)
                            : null;
                    })
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .BindTo(this, t => t.Thumbnail)
                    .DisposeWith(disposables);
            }
            else
            {
                Thumbnail = null;
            }

            // Either flag fills both counts, and when both flags are off the counts keep their
            // last values.
            if (formDisplaySettings.ShowFormDocumentCount || formDisplaySettings.ShowFormItemCount)
            {
                _linkFieldService.GetAggregatedLinkAsync(Context.Form, out var aggregatedLinkDisposable);
                aggregatedLinkDisposable
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(agg => {
                        // The item count adds issues and processes. For example, 2 issues and 1
                        // process give 3, while 4 documents give a document count of 4.
                        LinkedItemCount = agg.IssueIds.Count + agg.ProcessIds.Count;
                        LinkedDocumentCount = agg.DocumentIds.Count;
                    })
                    .DisposeWith(disposables);
            }

            if (formDisplaySettings.ShowFormPercentage)
            {
                // Set before subscribing so the view shows loading until the first value. Neither
                // this flag nor PercentageComplete is reset when ShowFormPercentage is off.
                PercentageCompleteIsLoading = true;

                _formPercentageCompleteService.ObservePercentageComplete(Context.Form)
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Subscribe(percentageComplete => {
                        PercentageCompleteIsLoading = false;
                        PercentageComplete = percentageComplete;
                    })
                    .DisposeWith(disposables);
            }

            // The caller places this composite in the serial disposable, and disposing it ends
            // every subscription started here.
            return disposables;
        }
    }
}
