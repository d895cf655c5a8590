/*
 * Reads and writes the history of an issue's field values kept in the project's Realm database.
 * Read paths fetch an issue template's field templates, or observe an issue's history records and
 * re-query the latest history per field template on the Realm thread. The write path turns each
 * history info into unsaved Realm records through WrapFieldHistoryInfoAsync. It then writes any
 * image bytes to resource storage and adds every record in one write transaction, deleting stored
 * images if any step fails. Read-only fields (creating team, user, date, preset image or text) are
 * evaluated from the issue and template and added straight into a realm the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Factory.Issue.Field.History.MetaData;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Resource;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Issue.Field;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Provider;
using Business.Resource;
using Business.Service.ErrorTracking;
using Business.Service.Project;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Query;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Issue
{
    /// <summary>
    /// CurrentProjectContext, CurrentUser and CurrentTeam, used throughout, are inherited from
    /// AbstractProjectContextedService, so every call depends on the project context current at
    /// that moment.
    /// </summary>
    internal class IssueFieldService : AbstractProjectContextedService, IIssueFieldService, IIssueFieldServiceInternal
    {
        private readonly ILogger _logger;
        private readonly IIssueFieldTemplateHelper _issueFieldTemplateHelper;
        private readonly IIssueFieldHistoryMetaDataFactory _issueFieldHistoryMetaDataFactory;
        private readonly IProjectDateTimeService _projectDateTimeService;

        /// <summary>
        /// Convert returns an unresolved entity; callers either read its Entity or await
        /// ResolveAsync after leaving the Realm callback.
        /// </summary>
        private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _issueFieldTemplateEntityConverter;
        private readonly IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory> _issueFieldHistoryEntityConverter;
        private readonly IIssueFieldHistoryMetaDataConverter _issueFieldHistoryMetaDataConverter;
        /// <summary>
        /// Emits whenever history records under a given issue change, which drives both observation
        /// methods.
        /// </summary>
        private readonly IChildrenObserver<IIssueFieldHistory> _issueFieldHistoryChildrenObserver;
        /// <summary>
        /// Notified once per history, only after the batch has been written and resolved.
        /// </summary>
        private readonly IEntityCreatedListener<IIssueFieldHistory> _issueFieldHistoryEntityCreatedListener;

        /// <summary>
        /// History ids are drawn before resource ids when both are needed, because an image
        /// resource stores the history id as its ReferenceEntityId.
        /// </summary>
        private readonly IEntityIdGenerator<IIssueFieldHistory> _issueFieldHistoryIdGenerator;
        private readonly IEntityIdGenerator<IResource> _resourceIdGenerator;
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;
        /// <summary>
        /// Maps an unsaved RealmResource to the description used to open, test or delete its stored
        /// file.
        /// </summary>
        private readonly IRealmEntityResourceIdentifier _entityResourceIdentifier;

        public IssueFieldService(
                ILogger logger,
                IBusinessContextManager businessContextManager,
                ICurrentProjectContextProvider currentProjectContextProvider,
                INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
                IIssueFieldTemplateHelper issueFieldTemplateHelper,
                IIssueFieldHistoryMetaDataFactory issueFieldHistoryMetaDataFactory,
                IProjectDateTimeService projectDateTimeService,
                IEntityConverter<RealmIssue, IIssue> issueEntityConverter,
                IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> issueFieldTemplateEntityConverter,
                IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory> issueFieldHistoryEntityConverter,
                IIssueFieldHistoryMetaDataConverter issueFieldHistoryMetaDataConverter,
                IChildrenObserver<IIssueFieldHistory> issueFieldHistoryChildrenObserver,
                IEntityCreatedListener<IIssueFieldHistory> issueFieldHistoryEntityCreatedListener,
                IEntityIdGenerator<IIssueFieldHistory> issueFieldHistoryIdGenerator,
                IEntityIdGenerator<IResource> resourceIdGenerator,
                IEnumConverter<ResourceType> resourceTypeEnumConverter,
                IRealmEntityResourceIdentifier entityResourceIdentifier)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            // Dependencies are asserted before being stored so a misconfigured container fails at
            // construction rather than on first use.
            logger.AssertNotNull(nameof(logger));
            issueFieldTemplateHelper.AssertNotNull(nameof(issueFieldTemplateHelper));
            issueFieldHistoryMetaDataFactory.AssertNotNull(nameof(issueFieldHistoryMetaDataFactory));
            projectDateTimeService.AssertNotNull(nameof(projectDateTimeService));
            issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));
            issueFieldTemplateEntityConverter.AssertNotNull(nameof(issueFieldTemplateEntityConverter));
            issueFieldHistoryEntityConverter.AssertNotNull(nameof(issueFieldHistoryEntityConverter));
            issueFieldHistoryMetaDataConverter.AssertNotNull(nameof(issueFieldHistoryMetaDataConverter));
            issueFieldHistoryChildrenObserver.AssertNotNull(nameof(issueFieldHistoryChildrenObserver));
            issueFieldHistoryEntityCreatedListener.AssertNotNull(nameof(issueFieldHistoryEntityCreatedListener));
            issueFieldHistoryIdGenerator.AssertNotNull(nameof(issueFieldHistoryIdGenerator));
            resourceIdGenerator.AssertNotNull(nameof(resourceIdGenerator));
            entityResourceIdentifier.AssertNotNull(nameof(entityResourceIdentifier));

            _logger = logger;
            _issueFieldTemplateHelper = issueFieldTemplateHelper;
            _issueFieldHistoryMetaDataFactory = issueFieldHistoryMetaDataFactory;
            _projectDateTimeService = projectDateTimeService;

            _issueEntityConverter = issueEntityConverter;
            _issueFieldTemplateEntityConverter = issueFieldTemplateEntityConverter;
            _issueFieldHistoryEntityConverter = issueFieldHistoryEntityConverter;
            _issueFieldHistoryMetaDataConverter = issueFieldHistoryMetaDataConverter;
            _issueFieldHistoryChildrenObserver = issueFieldHistoryChildrenObserver;
            _issueFieldHistoryEntityCreatedListener = issueFieldHistoryEntityCreatedListener;

            _issueFieldHistoryIdGenerator = issueFieldHistoryIdGenerator;
            _resourceIdGenerator = resourceIdGenerator;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
            _entityResourceIdentifier = entityResourceIdentifier;
        }

        /// <summary>
        /// Selects field templates whose IssueTemplateId equals the given template's Id; searching,
        /// bulk conversion and error handling are left to the inherited helper.
        /// </summary>
        public Task<IEnumerable<IIssueFieldTemplate>> GetIssueFieldTemplatesAsync(IIssueTemplate issueTemplate)
        {
            return SimpleRealmSearchAndBulkConvertWithErrorHandlingAsync<RealmIssueFieldTemplate, IIssueFieldTemplate>(
                t => t.IssueTemplateId == issueTemplate.Id,
                _issueFieldTemplateEntityConverter);
        }

        /// <summary>
        /// Emits the latest history for one field, or null while none exists. Only changes to
        /// histories of that template trigger a re-query, and StartWith issues the first query at
        /// subscription. Switch drops the result of an older query once a newer change arrives, so
        /// results can't arrive out of order.
        /// </summary>
        public IObservable<IIssueFieldHistory> ObserveIssueFieldLatestHistory(IIssue issue, IIssueFieldTemplate issueFieldTemplate)
        {
            // Get latest value at subscription and subscribe for next ones
            return _issueFieldHistoryChildrenObserver.ObserveChildrenOf<IIssue>(issue)
                .Where(x => x.Entity.IssueFieldTemplate.Id == issueFieldTemplate.Id)
                .Select(_ => Unit.Default)
                .StartWith(Unit.Default)
                .Select(_ =>
                {
                    // Realm objects are bound to their thread, so the lookup and the conversion
                    // both run inside the Realm callback and only the resolved business entity
                    // leaves it.
                    return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        var realmIssueFieldTemplate = realm.Find<RealmIssueFieldTemplate>(issueFieldTemplate.Id);
                        // Passing a single-template array makes the helper return exactly one
                        // pair, whose Value is the latest history or null.
                        var realmIssueFieldHistory = GetLatestRealmIssueFieldHistoriesAsync(issue, new[] { realmIssueFieldTemplate }, realm).FirstOrDefault().Value;

                        if (realmIssueFieldHistory == null)
                            return null;

                        // The conversion context is disposed only after ResolveAsync has completed
                        // on the result.
                        using (var conversionContext = ConversionContext.CreateNew())
                            return _issueFieldHistoryEntityConverter.Convert(realmIssueFieldHistory, conversionContext).ResolveAsync().Result;
                    }).ToObservable();
                })
                .Switch();
        }

        /// <summary>
        /// Same re-query pattern as ObserveIssueFieldLatestHistory, but for every field template of
        /// the issue's template, emitting a dictionary keyed by field template id with null for
        /// fields that have no history yet.
        /// </summary>
        public IObservable<IReadOnlyDictionary<string, IIssueFieldHistory>> ObserveIssueFieldLatestHistoryAllTemplates(IIssue issue, TimeSpan? throttling = null)
        {
            var IssueFieldHistories = _issueFieldHistoryChildrenObserver.ObserveChildrenOf<IIssue>(issue);

            // Throttle emits only after the source has been quiet for the given span. With 500 ms
            // and changes at 0, 200 and 400 ms, one re-query follows at about 900 ms. The
            // StartWith below sits after Throttle, so the first query is never delayed.
            if (throttling != null)
                IssueFieldHistories = IssueFieldHistories.Throttle(throttling.Value);

            return IssueFieldHistories
               .Select(_ => Unit.Default)
               .StartWith(Unit.Default)
               .Select(_ =>
               {
                   return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                   {
                       // Every field template of the issue's template becomes a key in the result,
                       // even when it has no history.
                       var allIssueFieldTemplatesIndexedByFieldTemplateId = realm.All<RealmIssueFieldTemplate>()
                            .Where(ft => ft.IssueTemplateId == issue.IssueTemplate.Id)
                            .ToList();

                       var latestHistories = GetLatestRealmIssueFieldHistoriesAsync(issue, allIssueFieldTemplatesIndexedByFieldTemplateId, realm);

                       using (var conversionContext = ConversionContext.CreateNew())
                           return latestHistories.ToDictionary(
                               kvp => kvp.Key.Id, kvp =>
                               {
                                   var realmIssueFieldHistory = kvp.Value;

                                   if (realmIssueFieldHistory == null)
                                       return null;

                                   return _issueFieldHistoryEntityConverter.Convert(realmIssueFieldHistory, conversionContext).ResolveAsync().Result;
                               });
                   }).ToObservable();
               })
               .Switch();
        }

        /// <summary>
        /// An empty input returns before any Realm access. The timestamp is taken once, so every
        /// history in the batch shares the same CreatedDate.
        /// </summary>
        public async Task AddIssueFieldHistoriesAsync(IIssue issue, IEnumerable<IIssueFieldHistoryInfo> issueFieldsInfo)
        {
            if (!issueFieldsInfo.Any())
                return;

            var createdDate = DateTimeOffset.Now;
            await AddIssueFieldHistoriesInternalAsync(issue, issueFieldsInfo, createdDate);
        }

        /// <summary>
        /// Order matters: records are prepared concurrently, image bytes are stored next, and only
        /// then are all records added in one transaction. Entities are resolved outside the Realm
        /// thread, and listeners hear about them only after everything succeeded.
        /// </summary>
        public async Task<IEnumerable<IIssueFieldHistory>> AddIssueFieldHistoriesInternalAsync(IIssue issue, IEnumerable<IIssueFieldHistoryInfo> issueFieldsInfo, DateTimeOffset createdDate)
        {
            if (!issueFieldsInfo.Any())
                return Enumerable.Empty<IIssueFieldHistory>();

            // Task.WhenAll keeps results in input order, so histories come back in the same order
            // as issueFieldsInfo.
            var fieldHistoryWrappers = await Task.WhenAll(issueFieldsInfo.Select(i => WrapFieldHistoryInfoAsync(issue, i, createdDate)));

            IEnumerable<IUnresolvedEntity<IIssueFieldHistory>> unresolvedHistories = null;
            try
            {
                // Images are written one at a time. A failure here jumps to the catch, which tries
                // removal for every wrapper; removal checks existence, so images never written are
                // skipped.
                foreach (var fieldHistoryWrapper in fieldHistoryWrappers)
                    await fieldHistoryWrapper.SaveResourceDelegate();

                unresolvedHistories = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    using (var conversionContext = ConversionContext.CreateNew())
                    {
                        // Each wrapper contributes its history record and, for a non-null image
                        // stream, the image resource record as well.
                        var records = fieldHistoryWrappers.SelectMany(w => w.RealmRecords).ToList();

                        // Only history records are converted; resources are stored because
                        // histories link to them, but they are not returned.
                        var histories = records
                            .Where(r => r is RealmIssueFieldHistory)
                            .Cast<RealmIssueFieldHistory>()
                            .Select(h => _issueFieldHistoryEntityConverter.Convert(h, conversionContext))
                            .ToList();

                        // One transaction for all records means a failing Add leaves none of them
                        // stored. update: false makes Realm reject an object whose primary key
                        // already exists.
                        realm.Write(() =>
                        {
                            foreach (var record in records)
                                realm.Add(record, update: false);
                        });
                        return histories;
                    }
                });
            }
            catch (Exception e)
            {
                // Removal is attempted for every wrapper even if one fails, so a single error
                // doesn't leave other stored images behind.
                var innerExceptions = new List<Exception>();
                foreach (var fieldHistoryWrapper in fieldHistoryWrappers)
                {
                    try
                    {
                        await fieldHistoryWrapper.RemoveResourceDelegate();
                    }
                    catch (Exception err)
                    {
                        innerExceptions.Add(err);
                    }
                }

                // When cleanup also failed, the original exception comes first in the
                // AggregateException, followed by each removal error; otherwise the original
                // exception alone is rethrown.
                if (innerExceptions.Any())
                    throw new AggregateException(innerExceptions.Prepend(e));

                throw e;
            }

            // Resolution happens after the Realm callback returns, off the Realm thread.
            var issueFieldHistories = await Task.WhenAll(unresolvedHistories.Select(u => u.ResolveAsync()));

            // Listeners are notified only for histories that were written and resolved.
            foreach (var issueFieldHistory in issueFieldHistories)
                _issueFieldHistoryEntityCreatedListener.EntityCreated(issueFieldHistory);

            return issueFieldHistories;
        }

        /// <summary>
        /// Single-item form of the batch call; a one-element input yields one history, which
        /// FirstOrDefault returns.
        /// </summary>
        public async Task<IIssueFieldHistory> AddIssueFieldHistoryInternalAsync(IIssue issue, IIssueFieldHistoryInfo historyInfo, DateTimeOffset createdDate)
        {
            return (await AddIssueFieldHistoriesInternalAsync(issue, new[] { historyInfo }, createdDate)).FirstOrDefault();
        }

        /// <summary>
        /// Runs synchronously inside the caller's realm. The caller must be on that realm's thread
        /// and inside a write transaction, since realm.Add is only valid there. No image resource
        /// is created, no listener is notified, and templates without an evaluable read-only value
        /// are skipped; the returned records are already added.
        /// </summary>
        public IReadOnlyList<RealmIssueFieldHistory> AddReadOnlyIssueFieldHistory(Realm realm, RealmIssue realmIssue, DateTimeOffset createdDate)
        {
            var realmMemberHistories = new List<RealmIssueFieldHistory>();

            using (var conversionContext = ConversionContext.CreateNew())
            {
                // The issue is converted because EvaluateReadOnlyFieldValue reads its
                // CreatedByTeam and CreatedByUser.
                var issue = _issueEntityConverter.Convert(realmIssue, conversionContext).Entity;
                var issueTemplateId = issue.IssueTemplate.Id;
                var allIssueFieldTemplates = realm.All<RealmIssueFieldTemplate>().Where(ft => ft.IssueTemplateId == issueTemplateId).ToList();
                // The current user and team are looked up once and reused for every history
                // created in this loop.
                var user = realm.Find<RealmUser>(CurrentUser.Id);
                var team = realm.Find<RealmTeam>(CurrentTeam.Id);
                foreach (var realmIssueFieldTemplate in allIssueFieldTemplates)
                {
                    var issueFieldTemplate = _issueFieldTemplateEntityConverter.Convert(realmIssueFieldTemplate, conversionContext).Entity;

                    var fieldHistoryInfo = EvaluateReadOnlyFieldValue(realm, issue, issueFieldTemplate, createdDate);
                    if (fieldHistoryInfo == null)
                        continue;

                    var realmIssueFieldHistoryId = _issueFieldHistoryIdGenerator.NewId();

                    // Only empty infos, string infos and stream infos whose value is null are
                    // accepted. A null stream is stored as an empty value; a non-null stream falls
                    // to default and throws, since no resource is written here.
                    string fieldHistoryValue = null;
                    switch (fieldHistoryInfo)
                    {
                        case IEmptyFieldHistoryInfo _:
                            fieldHistoryValue = string.Empty;
                            break;

                        case IIssueFieldHistoryInfo<string> stringInfo:
                            fieldHistoryValue = stringInfo.Value;
                            break;

                        case IIssueFieldHistoryInfo<Func<Stream>> streamInfo when streamInfo.Value is null:
                            fieldHistoryValue = string.Empty;
                            break;

                        default:
                            throw new Exception("Unsupported historyInfo of type: " + fieldHistoryInfo?.GetType().Name);
                    }

                    // Metadata is serialized to JSON according to the template's content type and
                    // stored in Meta.
                    var serializedFieldHistoryMetaData = _issueFieldHistoryMetaDataConverter.ToJson(fieldHistoryInfo.IssueFieldTemplate.ContentType,
                        fieldHistoryInfo.MetaData);

                    // IssueFieldVersionReference copies the template's current version reference,
                    // tying the history to the template version it was created against; NeedSync
                    // marks the record for synchronization.
                    var realmMemberHistory = new RealmIssueFieldHistory
                    {
                        Id = realmIssueFieldHistoryId,
                        Issue = realmIssue,
                        IssueId = realmIssue.Id,
                        IssueTemplate = realmIssue.IssueTemplate,
                        IssueTemplateId = realmIssue.IssueTemplateId,
                        IssueFieldTemplate = realmIssueFieldTemplate,
                        IssueFieldTemplateId = fieldHistoryInfo.IssueFieldTemplate.Id,
                        CreatedByUser = user,
                        CreatedByUserId = user.Id,
                        CreatedByTeam = team,
                        CreatedByTeamId = team.Id,
                        CreatedDate = createdDate,
                        Value = fieldHistoryValue,
                        IssueFieldVersionReference = realmIssueFieldTemplate.VersionReference,
                        FieldHistoryImageResourceId = null, // We don't create a resource when we specify a ReadOnly field
                        FieldHistoryImage = null, // We don't create a resource when we specify a ReadOnly field
                        Meta = serializedFieldHistoryMetaData,
                        NeedSync = true
                    };

                    // update: false makes Realm throw if the generated id is already taken rather
                    // than overwrite an existing record.
                    realm.Add(realmMemberHistory, update: false);
                    realmMemberHistories.Add(realmMemberHistory);
                }
            }

            return realmMemberHistories;
        }

        /// <summary>
        /// Returns one pair per distinct template id, with a null Value when the issue has no
        /// history for that template; an empty input returns before querying. ReceivedDate ranks
        /// first, null counting as MaxValue, then CreatedDate. So a history created at 8:00 but
        /// never received outranks one received at 10:00.
        /// </summary>
        private IEnumerable<KeyValuePair<RealmIssueFieldTemplate, RealmIssueFieldHistory>> GetLatestRealmIssueFieldHistoriesAsync(IIssue issue, IEnumerable<RealmIssueFieldTemplate> realmIssueFieldTemplates, Realm realm)
        {
            if (!realmIssueFieldTemplates.Any())
                return Enumerable.Empty<KeyValuePair<RealmIssueFieldTemplate, RealmIssueFieldHistory>>();

            // ToDictionary throws on duplicate template ids, so callers must pass distinct
            // templates.
            var realmFieldTemplateIndexedByFieldTemplateId = realmIssueFieldTemplates.ToDictionary(t => t.Id, t => t);
            var issueFieldTemplateIds = realmFieldTemplateIndexedByFieldTemplateId.Keys;
            // ToList materializes the matching records, so the grouping and ordering that follow
            // run in memory.
            var realmFieldHistoriesIndexedByFieldTemplateId = new ExtendedRealmQuery<RealmIssueFieldHistory>(realm)
                .Where(h => h.IssueId == issue.Id && issueFieldTemplateIds.Contains(h.IssueFieldTemplateId))
                .ToList()
                .GroupBy(h => h.IssueFieldTemplateId)
                .Select(g => g.OrderByDescending(x => x.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(x => x.CreatedDate).FirstOrDefault())
                .ToDictionary(h => h.IssueFieldTemplateId, h => h);

            // TryGetValue leaves fieldHistory null when a template has no history, which callers
            // treat as "no value yet".
            return issueFieldTemplateIds.Select(fieldTemplateId =>
            {
                realmFieldTemplateIndexedByFieldTemplateId.TryGetValue(fieldTemplateId, out var fieldTemplate);
                realmFieldHistoriesIndexedByFieldTemplateId.TryGetValue(fieldTemplateId, out var fieldHistory);
                return new KeyValuePair<RealmIssueFieldTemplate, RealmIssueFieldHistory>(fieldTemplate, fieldHistory);
            }).ToList();
        }

        /// <summary>
        /// Builds the history info for read-only content types. It returns null for other content
        /// types, or when no matching preset is configured, which tells the caller to skip that
        /// field.
        /// </summary>
        private IIssueFieldHistoryInfo EvaluateReadOnlyFieldValue(Realm realm, IIssue issue, IIssueFieldTemplate issueFieldTemplate, DateTimeOffset createdDate)
        {
            var fieldHistoryValue = string.Empty;
            switch (issueFieldTemplate.ContentType)
            {
                // Team and user fields serialize the issue's creator and record it again in the
                // metadata.
                case IssueFieldTemplateContentType.CreatedByTeam:
                    fieldHistoryValue = _issueFieldTemplateHelper.SerializeFieldHistoryValue(issueFieldTemplate, issue.CreatedByTeam);
                    return new StringBasedIssueFieldHistoryInfo(
                        issueFieldTemplate,
                        fieldHistoryValue,
                        _issueFieldHistoryMetaDataFactory.CreateCreatedByTeamIssueFieldHistoryMetaData(issue.CreatedByTeam));
                case IssueFieldTemplateContentType.CreatedByUser:
                    fieldHistoryValue = _issueFieldTemplateHelper.SerializeFieldHistoryValue(issueFieldTemplate, issue.CreatedByUser);
                    return new StringBasedIssueFieldHistoryInfo(
                        issueFieldTemplate,
                        fieldHistoryValue,
                        _issueFieldHistoryMetaDataFactory.CreateCreatedByUserIssueFieldHistoryMetaData(issue.CreatedByUser));
                case IssueFieldTemplateContentType.CreatedDate:
                    // UtcDateTime drops the offset. A createdDate of 14:00 at +02:00 gives 12:00,
                    // which is kept as is when the project has no valid time zone information.
                    var createDateUtc = createdDate.UtcDateTime;

                    var createDateTimeProject = _projectDateTimeService.DoesProjectHaveValidTimeZoneInformation()
                        ? _projectDateTimeService.ConvertUtcToProjectTimezone(createDateUtc)
                        : createDateUtc;

                    fieldHistoryValue = _issueFieldTemplateHelper.SerializeFieldHistoryValue(issueFieldTemplate, createDateTimeProject);
                    return new StringBasedIssueFieldHistoryInfo(
                        issueFieldTemplate,
                        fieldHistoryValue,
                        _issueFieldHistoryMetaDataFactory.CreateCreatedDateIssueFieldHistoryMetaData(createDateTimeProject));
                // A read-only image with no image preset is skipped. Otherwise the info carries a
                // null value, so no resource is made, and its metadata records only the preset's
                // file format type.
                case IssueFieldTemplateContentType.ReadOnlyImage:
                    if (!((issueFieldTemplate.MetaData as ReadOnlyImageFieldTemplateMetaData).Preset is IImagePreset imagePreset))
                        return null;

                    if (!(imagePreset is IImagePreset imageValuePreset))
                        throw new Exception($"Preset associated to field content type {nameof(IssueFieldTemplateContentType.ReadOnlyImage)} should be of type {nameof(IImagePreset)}");

                    return new ImageBasedIssueFieldHistoryInfo(
                        issueFieldTemplate,
                        null,
                        _issueFieldHistoryMetaDataFactory.CreateReadOnlyImageIssueFieldHistoryMetaData(imageValuePreset.Value.FileFormatType));

                // A read-only text field without a text preset is skipped; otherwise the preset's
                // value is serialized as the field value.
                case IssueFieldTemplateContentType.ReadOnlyText:
                    if (!((issueFieldTemplate.MetaData as ReadOnlyTextFieldTemplateMetaData).Preset is ITextPreset textPreset))
                        return null;

                    if (!(textPreset is ITextPreset textValuePreset))
                        throw new Exception($"Preset associated to field content type {nameof(IssueFieldTemplateContentType.ReadOnlyText)} should be of type {nameof(ITextPreset)}");

                    fieldHistoryValue = _issueFieldTemplateHelper.SerializeFieldHistoryValue(issueFieldTemplate, textValuePreset.Value);
                    return new StringBasedIssueFieldHistoryInfo(
                        issueFieldTemplate,
                        fieldHistoryValue,
                        _issueFieldHistoryMetaDataFactory.CreateReadOnlyTextIssueFieldHistoryMetaData());

                // Any other content type is user-editable, so there is nothing to evaluate.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds, without adding them to the realm, the Realm records for one info, plus two
        /// closures that store or delete its image bytes. imageResourceDescription is set inside
        /// the Realm callback and read later by both closures, so the callback must finish before
        /// either closure runs.
        /// </summary>
        private async Task<FieldHistoryInfoWrapper> WrapFieldHistoryInfoAsync(IIssue issue, IIssueFieldHistoryInfo historyInfo, DateTimeOffset createdDate)
        {
            issue.AssertNotNull(nameof(issue));

            var fieldTemplate = historyInfo.IssueFieldTemplate;

            IResourceDescription imageResourceDescription = null;

            var realmObjects = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // NOTE: RealmIssueFieldHistory can't be returned directly, since conversion will be done on Realm thread resulting in
                // "Realm access from incorrect thread. Realm objects can only be accessed on the thread they were created"

                try
                {
                    RealmIssueFieldHistory historyRecord = null;

                    // Issue and template are looked up by id so the new history links to managed
                    // objects in this realm.
                    var realmIssue = realm.Find<RealmIssue>(issue.Id);
                    var realmIssueFieldTemplate = realm.Find<RealmIssueFieldTemplate>(fieldTemplate.Id);

                    // Compute history id before resource id since some resource file names are based on the referencing issue field history id
                    var realmIssueFieldHistoryId = _issueFieldHistoryIdGenerator.NewId();

                    // These two values are filled by the switch below and then copied into the
                    // history record.
                    string fieldHistoryValue = null;
                    RealmResource fieldHistoryImage = null;

                    switch (historyInfo)
                    {
                        case IEmptyFieldHistoryInfo _:
                            fieldHistoryValue = string.Empty;
                            break;

                        // The stream factory is invoked here only to read Length, and again in
                        // SaveResourceDelegate to copy the bytes. It must therefore return a fresh
                        // readable stream on each call.
                        case IIssueFieldHistoryInfo<Func<Stream>> streamInfo:

                            if (streamInfo.Value != null)
                            {
                                // This hard cast requires an image info's metadata to implement
                                // IImageBasedFieldHistoryMetaData; anything else throws
                                // InvalidCastException.
                                var hasImageMetaData = (IImageBasedFieldHistoryMetaData)historyInfo.MetaData;

                                var resourceId = _resourceIdGenerator.NewId();

                                using (var inputStream = streamInfo.Value?.Invoke())
                                {
                                    // An Unknown image type leaves MimeType empty instead of
                                    // mapping it.
                                    var mimeType = string.Empty;
                                    if (hasImageMetaData.ImageType != FileFormatType.Unknown)
                                        mimeType = hasImageMetaData.ImageType.ToMimeType();

                                    // ReferenceEntityId links the resource to the history id drawn
                                    // above; the resource type is stored as its string form.
                                    fieldHistoryImage = new RealmResource
                                    {
                                        Id = resourceId,
                                        MimeType = mimeType,
                                        FileSize = inputStream.Length,
                                        NeedSync = true,
                                        ReferenceEntityId = realmIssueFieldHistoryId,
                                        ResourceType = _resourceTypeEnumConverter.ToString(ResourceType.IssueFieldHistoryImage)
                                    };

                                    // Computed from the still-unsaved resource so that later
                                    // closures can locate its file.
                                    imageResourceDescription = _entityResourceIdentifier.GetResourceDescription(fieldHistoryImage);
                                }
                            }

                            // Image histories keep an empty Value; the image is reached through
                            // FieldHistoryImage.
                            fieldHistoryValue = string.Empty;
                            break;

                        case IIssueFieldHistoryInfo<string> stringInfo:
                            fieldHistoryValue = stringInfo.Value;
                            break;

                        // Any other info type is rejected, and the exception is logged and
                        // rethrown below.
                        default:
                            throw new Exception("Unsupported historyInfo of type: " + historyInfo?.GetType().Name);
                    }

                    var serializedFieldHistoryMetaData = _issueFieldHistoryMetaDataConverter.ToJson(historyInfo.IssueFieldTemplate.ContentType,
                        historyInfo.MetaData);

                    // CreatedBy links are looked up in this realm for the current user and team,
                    // and their ids are copied alongside.
                    historyRecord = new RealmIssueFieldHistory
                    {
                        Id = realmIssueFieldHistoryId,
                        Issue = realmIssue,
                        IssueId = issue.Id,
                        IssueFieldTemplate = realmIssueFieldTemplate,
                        IssueFieldTemplateId = historyInfo.IssueFieldTemplate.Id,
                        CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
                        CreatedByUserId = CurrentUser.Id,
                        CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
                        CreatedByTeamId = CurrentTeam.Id,
                        CreatedDate = createdDate,
                        IssueFieldVersionReference = realmIssueFieldTemplate.VersionReference,
                        IssueTemplate = realmIssue.IssueTemplate,
                        IssueTemplateId = realmIssue.IssueTemplateId,
                        Value = fieldHistoryValue,
                        FieldHistoryImageResourceId = fieldHistoryImage?.Id,
                        FieldHistoryImage = fieldHistoryImage,
                        Meta = serializedFieldHistoryMetaData,
                        NeedSync = true
                    };

                    // The image resource travels with its history so both are added in the same
                    // transaction.
                    return fieldHistoryImage is null ? new IRealmObject[] { historyRecord } : new IRealmObject[] { historyRecord, fieldHistoryImage };
                }
                catch (Exception e)
                {
                    // The error is logged here, then rethrown so it reaches the awaiting caller.
                    _logger.Error(e.ToString());
                    throw e;
                }
            });

            // Records and closures are bundled so AddIssueFieldHistoriesInternalAsync can save all
            // images before the write and undo them on failure.
            return new FieldHistoryInfoWrapper
            {
                RealmRecords = realmObjects,
                SaveResourceDelegate = async () =>
                {
                    // Bytes are copied only when a resource was described and the stream factory
                    // is non-null; the resource stream is opened in write mode.
                    if (!(imageResourceDescription is null) && historyInfo is IIssueFieldHistoryInfo<Func<Stream>> streamInfo && !(streamInfo.Value is null))
                    {
                        using (var stream = streamInfo.Value())
                        using (var resourceStream = CurrentProjectContext.ResourceService.GetResourceStreamAsync(imageResourceDescription, AccessMode.Write).Result)
                            await stream.CopyToAsync(resourceStream);
                    }
                },
                RemoveResourceDelegate = () =>
                {
                    // Deletion is skipped when nothing was stored, so calling this for a wrapper
                    // whose save never ran is harmless.
                    var resourceService = CurrentProjectContext.ResourceService;
                    if (!(imageResourceDescription is null) && resourceService.Exists(imageResourceDescription))
                        return resourceService.DeleteResourceAsync(imageResourceDescription);

                    return Task.CompletedTask;
                }
            };
        }

        /// <summary>
        /// One bundle per history info, built by WrapFieldHistoryInfoAsync and consumed by
        /// AddIssueFieldHistoriesInternalAsync.
        /// </summary>
        private struct FieldHistoryInfoWrapper
        {
            public IEnumerable<IRealmObject> RealmRecords { get; set; }
            public Func<Task> SaveResourceDelegate { get; set; }
            public Func<Task> RemoveResourceDelegate { get; set; }
        }
    }
}
