/*
 * Builds the field view models for an issue edit screen, keeps them in step with stored data, and
 * saves them, while subclasses supply the template, status, title, persistence and deletion. Field
 * templates are fetched for the issue template, and each one is turned into a view model by the
 * factory that matches its content type. That list is then wired to the latest field history and
 * to the issue status, which decides editability. It is emitted only after both streams have
 * delivered a first value, and is also cached in a replaying subject. Saving gathers history
 * records from editable, settled fields and raises a shared saving flag for the whole write, so
 * history updates arriving mid-save are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Issue;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Helper.Permission;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.Implementation.Presentation.ViewModel.Issue.AddEdit
{
    public abstract partial class BaseIssueEditViewModelDelegate : IIssueEditViewModelDelegate
    {
        #region Fields

        /// <summary>
        /// The scheduler provider supplies the main-thread and task-pool schedulers used to route
        /// the history and status streams; both dependencies are also exposed to subclasses through
        /// the protected properties.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// The field service supplies field templates and the latest field history per template,
        /// and the status service supplies the latest status history that decides which fields are
        /// editable.
        /// </summary>
        private readonly IIssueService _issueService;
        private readonly IIssueStatusService _issueStatusService;
        private readonly IIssueFieldService _issueFieldService;

        /// <summary>
        /// Exposed to subclasses through the PermissionContextHelper and IssuePermissionService
        /// properties.
        /// </summary>
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly IIssuePermissionService _issuePermissionService;

        /// <summary>
        /// One factory per field content type; GetFieldViewModelAsync picks the one matching each
        /// template's ContentType and calls it with that template.
        /// </summary>
        private readonly Func<IIssueFieldTemplate, IssueEditCheckboxFieldViewModel>
            _issueEditCheckboxFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditCreatedByTeamFieldViewModel>
            _issueEditCreatedByTeamFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditCreatedByUserFieldViewModel>
            _issueEditCreatedByUserFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditCreatedDateFieldViewModel>
            _issueEditCreatedDateFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditDateFieldViewModel> _issueEditDateFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditDateTimeFieldViewModel>
            _issueEditDateTimeFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditDecimalFieldViewModel>
            _issueEditDecimalFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditIntegerFieldViewModel> _issueEditIntegerFieldViewModelFactory;
        /// <summary>
        /// The link factory also receives the issue being edited, which GetFieldViewModelAsync
        /// passes straight through.
        /// </summary>
        private readonly Func<IIssueFieldTemplate, IIssue, IssueEditLinkFieldViewModel> _issueEditLinkFieldViewModelFactory;

        /// <summary>
        /// The list factory also receives the dictionary of list view models built in the same
        /// GetFieldViewModelAsync call, keyed by field template Id.
        /// </summary>
        private readonly
                Func<IIssueFieldTemplate, ObservableDictionary<string, IssueEditListFieldViewModel>,
                    IssueEditListFieldViewModel>
            _issueEditListFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditPassFailNaFieldViewModel>
            _issueEditPassFailNaFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyDateFieldViewModel>
            _issueEditReadOnlyDateFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyDateTimeFieldViewModel>
            _issueEditReadOnlyDateTimeFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyDecimalFieldViewModel>
            _issueEditReadOnlyDecimalFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyImageFieldViewModel>
            _issueEditReadOnlyImageFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyIntegerFieldViewModel>
            _issueEditReadOnlyIntegerFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyTextFieldViewModel>
            _issueEditReadOnlyTextFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditReadOnlyTimeFieldViewModel>
            _issueEditReadOnlyTimeFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditSignatureFieldViewModel>
            _issueEditSignatureFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditTeamListFieldViewModel>
            _issueEditTeamListFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditTextFieldViewModel> _issueEditTextFieldViewModelFactory;
        private readonly Func<IIssueFieldTemplate, IssueEditTimeFieldViewModel> _issueEditTimeFieldViewModelFactory;

        private readonly Func<IIssueFieldTemplate, IssueEditUserListFieldViewModel>
            _issueEditUserListFieldViewModelFactory;

        /// <summary>
        /// Holds the latest field view model list emitted by ObserveIssueEditFieldViewModels(issue,
        /// disableFields); as a BehaviorSubject, a new subscriber gets the current list at once, or
        /// the empty seed before any load has finished.
        /// </summary>
        private readonly ISubject<IEnumerable<BaseIssueEditFieldViewModel>> _issueEditFieldViewModelsSubject;
        /// <summary>
        /// True only while SaveFieldsValueAsync is writing; the history stream reads it to drop
        /// updates that arrive during a save.
        /// </summary>
        private readonly BehaviorSubject<bool> _issueSavingBehaviorSubject;
        private readonly Func<IIssueFieldTemplate, IssueEditImageFieldViewModel> _issueEditImageFieldViewModelFactory;
        #endregion

        #region Properties

        /// <summary>
        /// Read-only accessors that let subclasses use the injected dependencies without reaching
        /// the private fields.
        /// </summary>
        protected ILogger Logger => _logger;
        protected ISchedulerProvider SchedulerProvider => _schedulerProvider;

        protected IPermissionContextHelper PermissionContextHelper => _permissionContextHelper;
        protected IIssuePermissionService IssuePermissionService => _issuePermissionService;

        protected IIssueService IssueService => _issueService;
        protected IIssueFieldService IssueFieldService => _issueFieldService;
        protected IIssueStatusService IssueStatusService => _issueStatusService;

        #endregion

        #region Constructor

        /// <summary>
        /// Every injected dependency is passed through AssertNotNull before any field is assigned,
        /// then stored as given; both subjects are created here so they exist before any
        /// subscription or save can touch them.
        /// </summary>
        public BaseIssueEditViewModelDelegate(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IIssueService issueService,
            IIssueStatusService issueStatusService,
            IIssueFieldService issueFieldService,
            IPermissionContextHelper permissionContextHelper,
            IIssuePermissionService issuePermissionService,

            Func<IIssueFieldTemplate, IssueEditCheckboxFieldViewModel> issueEditCheckboxFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditCreatedByTeamFieldViewModel>
                issueEditCreatedByTeamFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditCreatedByUserFieldViewModel>
                issueEditCreatedByUserFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditCreatedDateFieldViewModel> issueEditCreatedDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditDateFieldViewModel> issueEditDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditDateTimeFieldViewModel> issueEditDateTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditDecimalFieldViewModel> issueEditDecimalFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditImageFieldViewModel> issueEditImageFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditIntegerFieldViewModel> issueEditIntegerFieldViewModelFactory,
            Func<IIssueFieldTemplate, IIssue, IssueEditLinkFieldViewModel> issueEditLinkFieldViewModelFactory,
            Func<IIssueFieldTemplate, ObservableDictionary<string, IssueEditListFieldViewModel>,
                    IssueEditListFieldViewModel>
                issueEditListFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditPassFailNaFieldViewModel> issueEditPassFailNaFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyDateFieldViewModel>
                issueEditReadOnlyDateFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyDateTimeFieldViewModel>
                issueEditReadOnlyDateTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyDecimalFieldViewModel>
                issueEditReadOnlyDecimalFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyImageFieldViewModel>
                issueEditReadOnlyImageFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyIntegerFieldViewModel>
                issueEditReadOnlyIntegerFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyTextFieldViewModel> issueEditReadOnlyTextFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditReadOnlyTimeFieldViewModel> issueEditReadOnlyTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditSignatureFieldViewModel> issueEditSignatureFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditTeamListFieldViewModel> issueEditTeamListFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditTextFieldViewModel> issueEditTextFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditTimeFieldViewModel> issueEditTimeFieldViewModelFactory,
            Func<IIssueFieldTemplate, IssueEditUserListFieldViewModel> issueEditUserListFieldViewModelFactory
        )
        {
            // Assert
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));

            issueService.AssertNotNull(nameof(issueService));
            issueStatusService.AssertNotNull(nameof(issueStatusService));
            issueFieldService.AssertNotNull(nameof(issueFieldService));

            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            issuePermissionService.AssertNotNull(nameof(issuePermissionService));

            issueEditCheckboxFieldViewModelFactory.AssertNotNull(nameof(issueEditCheckboxFieldViewModelFactory));
            issueEditCreatedByTeamFieldViewModelFactory.AssertNotNull(nameof(issueEditCreatedByTeamFieldViewModelFactory));
            issueEditCreatedByUserFieldViewModelFactory.AssertNotNull(nameof(issueEditCreatedByUserFieldViewModelFactory));
            issueEditCreatedDateFieldViewModelFactory.AssertNotNull(nameof(issueEditCreatedDateFieldViewModelFactory));
            issueEditDateFieldViewModelFactory.AssertNotNull(nameof(issueEditDateFieldViewModelFactory));
            issueEditDateTimeFieldViewModelFactory.AssertNotNull(nameof(issueEditDateTimeFieldViewModelFactory));
            issueEditDecimalFieldViewModelFactory.AssertNotNull(nameof(issueEditDecimalFieldViewModelFactory));
            issueEditImageFieldViewModelFactory.AssertNotNull(nameof(issueEditImageFieldViewModelFactory));
            issueEditIntegerFieldViewModelFactory.AssertNotNull(nameof(issueEditIntegerFieldViewModelFactory));
            issueEditLinkFieldViewModelFactory.AssertNotNull(nameof(issueEditLinkFieldViewModelFactory));
            issueEditListFieldViewModelFactory.AssertNotNull(nameof(issueEditListFieldViewModelFactory));
            issueEditPassFailNaFieldViewModelFactory.AssertNotNull(nameof(issueEditPassFailNaFieldViewModelFactory));
            issueEditReadOnlyDateFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyDateFieldViewModelFactory));
            issueEditReadOnlyDateTimeFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyDateTimeFieldViewModelFactory));
            issueEditReadOnlyDecimalFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyDecimalFieldViewModelFactory));
            issueEditReadOnlyImageFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyImageFieldViewModelFactory));
            issueEditReadOnlyIntegerFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyIntegerFieldViewModelFactory));
            issueEditReadOnlyImageFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyImageFieldViewModelFactory));
            issueEditReadOnlyTextFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyTextFieldViewModelFactory));
            issueEditReadOnlyTimeFieldViewModelFactory.AssertNotNull(nameof(issueEditReadOnlyTimeFieldViewModelFactory));
            issueEditSignatureFieldViewModelFactory.AssertNotNull(nameof(issueEditSignatureFieldViewModelFactory));
            issueEditTeamListFieldViewModelFactory.AssertNotNull(nameof(issueEditTeamListFieldViewModelFactory));
            issueEditTextFieldViewModelFactory.AssertNotNull(nameof(issueEditTextFieldViewModelFactory));
            issueEditTimeFieldViewModelFactory.AssertNotNull(nameof(issueEditTimeFieldViewModelFactory));
            issueEditUserListFieldViewModelFactory.AssertNotNull(nameof(issueEditUserListFieldViewModelFactory));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _issueService = issueService;
            _issueStatusService = issueStatusService;
            _issueFieldService = issueFieldService;
            _permissionContextHelper = permissionContextHelper;
            _issuePermissionService = issuePermissionService;
            _issueEditCheckboxFieldViewModelFactory = issueEditCheckboxFieldViewModelFactory;
            _issueEditCreatedByTeamFieldViewModelFactory = issueEditCreatedByTeamFieldViewModelFactory;
            _issueEditCreatedByUserFieldViewModelFactory = issueEditCreatedByUserFieldViewModelFactory;
            _issueEditCreatedDateFieldViewModelFactory = issueEditCreatedDateFieldViewModelFactory;
            _issueEditDateFieldViewModelFactory = issueEditDateFieldViewModelFactory;
            _issueEditDateTimeFieldViewModelFactory = issueEditDateTimeFieldViewModelFactory;
            _issueEditDecimalFieldViewModelFactory = issueEditDecimalFieldViewModelFactory;
            _issueEditImageFieldViewModelFactory = issueEditImageFieldViewModelFactory;
            _issueEditIntegerFieldViewModelFactory = issueEditIntegerFieldViewModelFactory;
            _issueEditLinkFieldViewModelFactory = issueEditLinkFieldViewModelFactory;
            _issueEditListFieldViewModelFactory = issueEditListFieldViewModelFactory;
            _issueEditPassFailNaFieldViewModelFactory = issueEditPassFailNaFieldViewModelFactory;
            _issueEditReadOnlyDateFieldViewModelFactory = issueEditReadOnlyDateFieldViewModelFactory;
            _issueEditReadOnlyDateTimeFieldViewModelFactory = issueEditReadOnlyDateTimeFieldViewModelFactory;
            _issueEditReadOnlyDecimalFieldViewModelFactory = issueEditReadOnlyDecimalFieldViewModelFactory;
            _issueEditReadOnlyImageFieldViewModelFactory = issueEditReadOnlyImageFieldViewModelFactory;
            _issueEditReadOnlyIntegerFieldViewModelFactory = issueEditReadOnlyIntegerFieldViewModelFactory;
            _issueEditReadOnlyTextFieldViewModelFactory = issueEditReadOnlyTextFieldViewModelFactory;
            _issueEditReadOnlyTimeFieldViewModelFactory = issueEditReadOnlyTimeFieldViewModelFactory;
            _issueEditSignatureFieldViewModelFactory = issueEditSignatureFieldViewModelFactory;
            _issueEditTeamListFieldViewModelFactory = issueEditTeamListFieldViewModelFactory;
            _issueEditTextFieldViewModelFactory = issueEditTextFieldViewModelFactory;
            _issueEditTimeFieldViewModelFactory = issueEditTimeFieldViewModelFactory;
            _issueEditUserListFieldViewModelFactory = issueEditUserListFieldViewModelFactory;

            // Seeded with an empty list so ObserveIssueEditFieldViewModels() has a value to replay
            // before the first field list is ready.
            _issueEditFieldViewModelsSubject = new BehaviorSubject<IEnumerable<BaseIssueEditFieldViewModel>>(Enumerable.Empty<BaseIssueEditFieldViewModel>());
            // Starts as false so that the WithLatestFrom on the history stream can emit before any
            // save has happened.
            _issueSavingBehaviorSubject = new BehaviorSubject<bool>(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Supplied by subclasses for the screen they back.
        /// </summary>
        public abstract IIssueTemplate IssueTemplate { get; }
        public abstract IIssueAutoFillService IssueAutoFillService { get; }
        /// <summary>
        /// Returns false without touching the saving flag when no field yields a history record,
        /// and true once the subclass overload has finished. Exceptions from that overload reach
        /// the caller, but the finally block lowers the flag first.
        /// </summary>
        public async Task<bool> SaveFieldsValueAsync(
            IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels)
        {
            // A field contributes only if it is editable, its history state is settled, and it
            // reports it can generate a record. The middle filter passes when both sides agree:
            // history present and restored gives true == true and passes, no history and not
            // restored gives false == false and passes, but history present and not yet restored
            // gives true == false and the field is skipped. Null records are dropped as well.
            var issueFieldHistoryInfos = fieldViewModels
                .Where(f => f.IsEditable)
                .Where(f => (f.IsolationContainer.LatestFieldHistory != null) == f.IsolationContainer.LatestFieldHistoryValueRestored)
                .Where(f => f.CanGenerateIssueFieldHistoryInfo())
                .Select(f => f.GenerateIssueFieldHistoryInfo())
                .Where(fh => fh != null)
                .ToList();

            // An empty result means nothing to write; returning here skips both the subclass call
            // and the flag changes.
            if (!issueFieldHistoryInfos.Any()) return false;
            try
            {
                // Raised before the await so that history emissions arriving while the write runs
                // are filtered out by the stream set up in ObserveIssueEditFieldViewModels.
                _issueSavingBehaviorSubject.OnNext(true);
                await SaveFieldsValueAsync(issueFieldHistoryInfos);
                return true;
            }
            finally
            {
                // Lowered even when the save throws; a flag left at true would make the history
                // stream drop every later update.
                _issueSavingBehaviorSubject.OnNext(false);
            }
        }
        public abstract IObservable<bool> ObserveCanEdit();
        /// <summary>
        /// GetFieldViewModelAsync awaits the first value of this stream before building fields, so
        /// an implementation that never emits stalls field loading.
        /// </summary>
        public abstract IObservable<IIssueStatus> ObserveCurrentStatus();
        /// <summary>
        /// The protected overload taking an issue builds such a stream for a given issue.
        /// </summary>
        public abstract IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels(
            IObservable<bool> disableField);
        public abstract IObservable<string> ObserveTitle(IssueEditViewModel.Mode mode);
        public abstract AddIssueStatusViewModel CreateAddIssueStatusViewModel();
        public abstract Task DeleteIssueAsync();
        
        /// <summary>
        /// Receives only the non-empty, null-free list built by the public SaveFieldsValueAsync,
        /// and runs while the saving flag is true.
        /// </summary>
        protected abstract Task SaveFieldsValueAsync(IEnumerable<IIssueFieldHistoryInfo> issueFieldHistoryInfos);
        
        /// <summary>
        /// Each subscription loads the field view models once, wires them to the history and status
        /// streams, and emits the list only after both streams have delivered a first value.
        /// Disposing the subscription disposes the CompositeDisposable, which tears down the load
        /// and both inner subscriptions. The observer is never sent OnCompleted or OnError from
        /// here; a failed load shows up as a shorter or empty list, because GetFieldViewModelAsync
        /// logs and swallows errors.
        /// </summary>
        protected IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels(
            IIssue issue,
            IObservable<bool> disableFields)
        {
            return Observable.Create<IEnumerable<BaseIssueEditFieldViewModel>>(obs =>
            {
                // Collects every subscription made for this subscriber, so that one Dispose stops
                // them all.
                var disposables = new CompositeDisposable();

                // Runs once, when the single result of GetFieldViewModelAsync arrives; nothing
                // awaits it, so the observer hears nothing until the semaphore waits below
                // complete.
                async void OnFieldViewModelsChanged(IEnumerable<BaseIssueEditFieldViewModel> fieldViewModels)
                {
                    // Null entries are removed, and every remaining view model must implement
                    // IFieldHistoryIssueEditFieldViewModel, since Cast throws InvalidCastException
                    // for any that does not. ToList fixes the set, so both subscriptions below
                    // walk the same instances.
                    var fieldHistoryIssueEditFieldViewModel = fieldViewModels
                        .Where(vm => vm != null)
                        .Cast<IFieldHistoryIssueEditFieldViewModel>()
                        .ToList();

                    // Both start at zero, so each WaitAsync below completes only after its stream
                    // has handled at least one emission. Later emissions release again and only
                    // raise the count, since nothing waits a second time.
                    var fieldHistoryInitializedSemaphore = new SemaphoreSlim(0);
                    var fieldEditabilityInitializedSemaphore = new SemaphoreSlim(0);

                    // With no field view models, for example an empty template or a failed load,
                    // nothing is subscribed and the list is emitted at once.
                    if (fieldHistoryIssueEditFieldViewModel.Any())
                    {
                        // Only emissions of the history stream pass through, each paired with
                        // the current saving flag. Updates that arrive while saving are filtered
                        // out, and are not emitted again when the flag returns to false.
                        IssueFieldService.ObserveIssueFieldLatestHistoryAllTemplates(issue, TimeSpan.FromMilliseconds(250))
                            .WithLatestFrom(_issueSavingBehaviorSubject, (history, saving) => (history, saving))
                            .Where(x => !x.Item2)
                            .Select(x => x.Item1)
                            .ObserveOn(SchedulerProvider.MainThreadScheduler)
                            .Subscribe(fieldHistories =>
                            {
                                // For each view model, the history stored under its template Id is
                                // applied, and templates absent from the map are left unchanged.
                                // For example, a map holding Ids A and C updates the fields for A
                                // and C and skips B.
                                try
                                {
                                    foreach (var fieldHistoryViewModel in fieldHistoryIssueEditFieldViewModel)
                                    {
                                        if (!fieldHistories.TryGetValue(fieldHistoryViewModel.IssueFieldTemplate.Id,
                                            out IIssueFieldHistory issueFieldHistory)) continue;

                                        fieldHistoryViewModel.UpdateFrom(issueFieldHistory);
                                    }
                                }
                                finally
                                {
                                    // Released in finally so that a throwing UpdateFrom still lets
                                    // the first-value wait finish.
                                    fieldHistoryInitializedSemaphore.Release();
                                }
                            }).DisposeWith(disposables);

                        // CombineLatest emits only after disableFields and the status history have
                        // each produced a value, and then again on every change of either. Status
                        // history is moved to the task pool first, and the combined result is
                        // moved back to the main thread, where view model state is changed.
                        disableFields
                            .CombineLatest(_issueStatusService
                                .ObserveLatestIssueStatusHistory(issue)
                                .ObserveOn(_schedulerProvider.TaskPoolScheduler))
                            .ObserveOn(_schedulerProvider.MainThreadScheduler)
                            .Subscribe(x =>
                            {
                                try
                                {
                                    var (disable, issueStatusHistory) = x;

                                    // When disable is true, every field becomes read-only whatever
                                    // the status. Otherwise each field's template decides through
                                    // CanBeEdited against the latest status history. For example,
                                    // switching disable from true to false re-evaluates every
                                    // template against the same status history.
                                    if (disable)
                                    {
                                        foreach (var fieldHistoryViewModel in fieldHistoryIssueEditFieldViewModel)
                                        {
                                            fieldHistoryViewModel.SetIsEditable(false);
                                        }
                                    }
                                    else
                                    {
                                        foreach (var fieldHistoryViewModel in fieldHistoryIssueEditFieldViewModel)
                                        {
                                            fieldHistoryViewModel.SetIsEditable(fieldHistoryViewModel.IssueFieldTemplate.CanBeEdited(issueStatusHistory));
                                        }
                                    }
                                }
                                finally
                                {
                                    // Released in finally so that a throwing SetIsEditable or
                                    // CanBeEdited still completes the first-value wait.
                                    fieldEditabilityInitializedSemaphore.Release();
                                }
                            }).DisposeWith(disposables);

                        // Holds the emission back until both the history and editability handlers
                        // have each run once; if either stream never emits, this list is never
                        // emitted.
                        await Task.WhenAll(
                            fieldHistoryInitializedSemaphore.WaitAsync(),
                            fieldEditabilityInitializedSemaphore.WaitAsync()
                        );
                    }

                    // Emitted to this subscriber and also stored in the shared subject, which
                    // ObserveIssueEditFieldViewModels() replays to other readers.
                    obs.OnNext(fieldViewModels);
                    _issueEditFieldViewModelsSubject.OnNext(fieldViewModels);
                }

                // ToObservable turns the load task into a one-value sequence, so
                // OnFieldViewModelsChanged runs once per subscription, with freshly built view
                // models each time.
                GetFieldViewModelAsync(issue, issue.IssueTemplate)
                    .ToObservable()
                    .Subscribe(OnFieldViewModelsChanged).DisposeWith(disposables);

                return disposables;
            });
        }

        /// <summary>
        /// Returns the shared subject as a plain observable, so callers can read the latest list
        /// but cannot push into it.
        /// </summary>
        protected IObservable<IEnumerable<BaseIssueEditFieldViewModel>> ObserveIssueEditFieldViewModels() => _issueEditFieldViewModelsSubject.AsObservable();
        /// <summary>
        /// Builds one view model per supported field template, in the order the field service
        /// returns them. Any exception from fetching templates, awaiting the status or calling a
        /// factory is logged and swallowed. The view models built before the failure are returned,
        /// so the result can be partial or empty but is never null.
        /// </summary>
        protected async Task<IEnumerable<BaseIssueEditFieldViewModel>> GetFieldViewModelAsync(
            IIssue issue,
            IIssueTemplate issueTemplate)
        {
            var adapters = new List<BaseIssueEditFieldViewModel>();

            try
            {
                var fieldTemplates = await _issueFieldService.GetIssueFieldTemplatesAsync(issueTemplate);
                // Waits for the first current status before building and discards the value. A
                // status stream that completes without emitting makes FirstAsync fail, which lands
                // in the catch below and yields an empty list.
                await ObserveCurrentStatus().FirstAsync().ToTask();

                // A new dictionary is created on each call and shared by every List field built in
                // that call.
                var signaturesCache = new ObservableDictionary<string, IssueEditListFieldViewModel>();

                foreach (var fieldTemplate in fieldTemplates)
                {
                    switch (fieldTemplate.ContentType)
                    {
                        case IssueFieldTemplateContentType.Checkbox:
                            adapters.Add(_issueEditCheckboxFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.CreatedByTeam:
                            adapters.Add(_issueEditCreatedByTeamFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.CreatedByUser:
                            adapters.Add(_issueEditCreatedByUserFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.CreatedDate:
                            adapters.Add(_issueEditCreatedDateFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Date:
                            adapters.Add(_issueEditDateFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.DateTime:
                            adapters.Add(_issueEditDateTimeFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Decimal:
                            adapters.Add(_issueEditDecimalFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Image:
                            adapters.Add(_issueEditImageFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Integer:
                            adapters.Add(_issueEditIntegerFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Link:
                            adapters.Add(_issueEditLinkFieldViewModelFactory(fieldTemplate, issue));
                            break;

                        case IssueFieldTemplateContentType.List:
                            // The factory receives the dictionary before this view model is added
                            // to it. Because the same instance is shared, each list view model
                            // ends up seeing entries for all list fields of the template,
                            // including those added after it. For example, with list templates L1
                            // then L2, L1's factory is handed an empty dictionary that later holds
                            // both L1 and L2.
                            var issueEditListFieldViewModel = _issueEditListFieldViewModelFactory(fieldTemplate, signaturesCache);
                            signaturesCache.Add(fieldTemplate.Id, issueEditListFieldViewModel);
                            adapters.Add(issueEditListFieldViewModel);
                            break;

                        case IssueFieldTemplateContentType.PassFailNa:
                            adapters.Add(_issueEditPassFailNaFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyDate:
                            adapters.Add(_issueEditReadOnlyDateFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyDateTime:
                            adapters.Add(_issueEditReadOnlyDateTimeFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyDecimal:
                            adapters.Add(_issueEditReadOnlyDecimalFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyImage:
                            adapters.Add(_issueEditReadOnlyImageFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyInteger:
                            adapters.Add(_issueEditReadOnlyIntegerFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyText:
                            adapters.Add(_issueEditReadOnlyTextFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.ReadOnlyTime:
                            adapters.Add(_issueEditReadOnlyTimeFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Signature:
                            adapters.Add(_issueEditSignatureFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.TeamList:
                            adapters.Add(_issueEditTeamListFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Text:
                            adapters.Add(_issueEditTextFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.Time:
                            adapters.Add(_issueEditTimeFieldViewModelFactory(fieldTemplate));
                            break;

                        case IssueFieldTemplateContentType.UserList:
                            adapters.Add(_issueEditUserListFieldViewModelFactory(fieldTemplate));
                            break;

                        // Content types with no matching case are logged as warnings and skipped,
                        // so that field is absent from the result.
                        default:
                            _logger.Warn($"Unsupported content type [{fieldTemplate.ContentType}] for field template {fieldTemplate?.Id}");
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Logged only; control falls through to return whatever was collected before the
                // failure.
                _logger.Error(e);
            }

            return adapters;
        }
        #endregion
    }
}
