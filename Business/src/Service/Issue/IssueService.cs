/*
 * Creates, reads, moves and removes issues, and reads issue templates and profiles, all against
 * the current project's Realm database. Each method does its Realm work inside
 * ExecuteInRealmThreadAsync and turns Realm objects into business entities through the injected
 * converters, using a fresh conversion context each time. Methods that write convert inside the
 * realm call but resolve the results after it returns, then report each created, updated or
 * deleted entity to the matching listener. One template selection rule recurs: for a given code,
 * only current and published templates count, and the one with the latest ReceivedDate, then the
 * latest CreatedDate, wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Service;
using Business.Contract.Service.Issue;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Remover;
using EntitySynchronizer.Contract.Listener;
using Realms;

namespace Business.Service.Issue
{
    // Before System.Linq, whose DistinctBy would hide this one.
    using Common.Extension;

    internal partial class IssueService : AbstractProjectContextedService, IIssueService
    {
        /// <summary>
        /// Supplies the default status and writes the first status history, both inside the write
        /// transaction opened by AddIssueAsync.
        /// </summary>
        private readonly IIssueStatusServiceInternal _issueStatusServiceInternal;
        /// <summary>
        /// Writes the read-only field histories of a new issue inside the same transaction as the
        /// issue itself.
        /// </summary>
        private readonly IIssueFieldServiceInternal _issueFieldServiceInternal;
        /// <summary>
        /// Provides the codes of usable templates, which GetAllIssueTemplateInfoAsync uses as its
        /// only filter.
        /// </summary>
        private readonly IIssueRealmHelper _issueRealmHelper;
        /// <summary>
        /// Turns a Realm issue into an IIssue that still has to be resolved, either after the realm
        /// call or through ConvertAndResolveRealmEntity.
        /// </summary>
        private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;
        private readonly IEntityConverter<RealmIssueTemplate, IIssueTemplate> _issueTemplateEntityConverter;
        private readonly IEntityConverter<RealmIssueProfile, IIssueProfile> _issueProfileEntityConverter;
        private readonly IEntityConverter<RealmEmbeddedIssueDisplayFieldTemplate, IIssueDisplayFieldTemplate> _issueDisplayFieldTemplateEntityConverter;
        private readonly IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory> _issueStatusHistoryEntityConverter;
        private readonly IEntityConverter<RealmIssueStatus, IIssueStatus> _issueStatusEntityConverter;
        private readonly IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory> _issueFieldHistoryEntityConverter;
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
        private readonly IEntityDeletedListener<IIssue> _issueEntityDeletedListener;
        /// <summary>
        /// Handed out unchanged by ObserveCreatedIssues; this class only reads it.
        /// </summary>
        private readonly IObservable<IIssue> _issueCreationObservable;
        /// <summary>
        /// Gives the id of the creator's issue controller, while the team participant takes its id
        /// from Helper.IdHelper instead.
        /// </summary>
        private readonly IEntityIdGenerator<IIssueController> _issueControllerIdGenerator;
        private readonly IRealmObjectRemover<RealmIssue> _realmIssueRemover;
        private readonly IEntityUpdatedListener<IIssue> _issueEntityUpdatedListener;
        private readonly IEntityIdGenerator<IIssue> _issueIdGenerator;
        /// <summary>
        /// Told once per created issue, after the write transaction has committed and the entity
        /// has been resolved.
        /// </summary>
        private readonly IEntityCreatedListener<IIssue> _issueEntityCreatedListener;
        private readonly IEntityCreatedListener<IIssueStatusHistory> _issueStatusHistoryEntityCreatedListener;
        private readonly IEntityCreatedListener<IIssueFieldHistory> _issueFieldHistoryEntityCreatedListener;

        /// <summary>
        /// Every dependency passes through AssertNotNull, and the checked value is what gets stored
        /// in the field.
        /// </summary>
        public IssueService(IBusinessContextManager businessContextManager,
                            ICurrentProjectContextProvider currentProjectContextProvider,
                            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
                            IIssueStatusServiceInternal issueStatusServiceInternal,
                            IIssueFieldServiceInternal issueFieldServiceInternal,
                            IIssueRealmHelper issueRealmHelper,
                            IEntityConverter<RealmIssue, IIssue> issueEntityConverter,
                            IEntityConverter<RealmIssueTemplate, IIssueTemplate> issueTemplateEntityConverter,
                            IEntityConverter<RealmIssueProfile, IIssueProfile> issueProfileEntityConverter,
                            IEntityConverter<RealmEmbeddedIssueDisplayTemplate, IIssueDisplayTemplate> issueDisplayTemplateEntityConverter,
                            IEntityConverter<RealmEmbeddedIssueDisplayFieldTemplate, IIssueDisplayFieldTemplate> issueDisplayFieldTemplateEntityConverter,
                            IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory> issueStatusHistoryEntityConverter,
                            IEntityConverter<RealmIssueStatus, IIssueStatus> issueStatusEntityConverter,
                            IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory> issueFieldHistoryEntityConverter,
                            IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
                            IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter,
                            IRealmObjectRemover<RealmIssue> realmIssueRemover,
                            IEntityIdGenerator<IIssue> issueIdGenerator,
                            IEntityIdGenerator<IIssueStatusHistory> issueStatusHistoryIdGenerator,
                            IEntityIdGenerator<IIssueController> issueControllerIdGenerator,
                            IEntityCreatedListener<IIssue> issueEntityCreatedListener,
                            IEntityCreatedListener<IIssueStatusHistory> issueStatusHistoryEntityCreatedListener,
                            IEntityCreatedListener<IIssueFieldHistory> issueFieldHistoryEntityCreatedListener,
                            IEntityUpdatedListener<IIssue> issueEntityUpdatedListener,
                            IEntityDeletedListener<IIssue> issueEntityDeletedListener,
                            IObservable<IIssue> issueCreationObservable)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            _issueStatusServiceInternal = issueStatusServiceInternal.AssertNotNull(nameof(issueStatusServiceInternal));
            _issueFieldServiceInternal = issueFieldServiceInternal.AssertNotNull(nameof(issueFieldServiceInternal));
            _issueRealmHelper = issueRealmHelper.AssertNotNull(nameof(issueRealmHelper));
            _issueEntityConverter = issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));
            _issueTemplateEntityConverter = issueTemplateEntityConverter.AssertNotNull(nameof(issueTemplateEntityConverter));
            _issueProfileEntityConverter = issueProfileEntityConverter.AssertNotNull(nameof(issueProfileEntityConverter));
            issueDisplayTemplateEntityConverter.AssertNotNull(nameof(issueDisplayTemplateEntityConverter));
            _issueDisplayFieldTemplateEntityConverter = issueDisplayFieldTemplateEntityConverter.AssertNotNull(nameof(issueDisplayFieldTemplateEntityConverter));
            _issueStatusHistoryEntityConverter = issueStatusHistoryEntityConverter.AssertNotNull(nameof(issueStatusHistoryEntityConverter));
            _issueStatusEntityConverter = issueStatusEntityConverter.AssertNotNull(nameof(issueStatusEntityConverter));
            _issueFieldHistoryEntityConverter = issueFieldHistoryEntityConverter.AssertNotNull(nameof(issueFieldHistoryEntityConverter));
            _locationEntityConverter = locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
            _drawingEntityConverter = drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
            issueStatusHistoryIdGenerator.AssertNotNull(nameof(issueStatusHistoryIdGenerator));
            _realmIssueRemover = realmIssueRemover.AssertNotNull(nameof(realmIssueRemover));
            _issueControllerIdGenerator = issueControllerIdGenerator.AssertNotNull(nameof(issueControllerIdGenerator));
            _issueEntityUpdatedListener = issueEntityUpdatedListener.AssertNotNull(nameof(issueEntityUpdatedListener));
            _issueEntityDeletedListener = issueEntityDeletedListener.AssertNotNull(nameof(issueEntityDeletedListener));
            _issueIdGenerator = issueIdGenerator.AssertNotNull(nameof(issueIdGenerator));
            issueStatusHistoryIdGenerator.AssertNotNull(nameof(issueStatusHistoryIdGenerator));
            _issueEntityCreatedListener = issueEntityCreatedListener.AssertNotNull(nameof(issueEntityCreatedListener));
            _issueStatusHistoryEntityCreatedListener = issueStatusHistoryEntityCreatedListener.AssertNotNull(nameof(issueStatusHistoryEntityCreatedListener));
            _issueFieldHistoryEntityCreatedListener = issueFieldHistoryEntityCreatedListener.AssertNotNull(nameof(issueFieldHistoryEntityCreatedListener));
            _issueCreationObservable = issueCreationObservable.AssertNotNull(nameof(issueCreationObservable));
        }

        /// <summary>
        /// Creates an issue at issueInfo.Coordinates on the given drawing and location in one write
        /// transaction, together with its first status history, its read-only field histories, and
        /// a controller and team participant for the current team. Only the Ids of the drawing,
        /// location and profile are used; each is looked up again inside the realm thread.
        /// Listeners hear of the issue first, then the status history, then each field history in
        /// order.
        /// </summary>
        public async Task<IIssue> AddIssueAsync(IDrawing drawing, ILocation location, IssueInfo issueInfo)
        {
            drawing.AssertNotNull(nameof(drawing));
            location.AssertNotNull(nameof(location));
            issueInfo.IssueProfile.AssertNotNull(nameof(issueInfo.IssueProfile));

            // Taken once, so the issue, status history, field histories, controller and
            // participant all carry the same timestamp.
            var createdDate = DateTimeOffset.Now;

            // The realm call returns converted but still unresolved entities, which are resolved
            // only after this await, outside the realm thread.
            var (unresolvedNewIssue, unresolvedIssueStatusHistory, unresolvedIssueFieldHistories) = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmDrawing = realm.Find<RealmDrawing>(drawing.Id);
                var realmLocation = realm.Find<RealmLocation>(location.Id);
                var realmCreatedByTeam = realm.Find<RealmTeam>(CurrentTeam?.Id);
                var realmIssueProfile = realm.Find<RealmIssueProfile>(issueInfo.IssueProfile.Id);
                // Picks the newest current, published template whose Code equals the profile's
                // IssueTemplateCode, ordering in memory after ToList by ReceivedDate and then
                // CreatedDate, both descending. With versions received at T1 and at a later T2,
                // the T2 one wins; two received together fall back to the later CreatedDate. A
                // match must exist, since its Code and Id are read below without a null check.
                var realmIssueTemplate = realm.All<RealmIssueTemplate>().Where(x => x.Code == realmIssueProfile.IssueTemplateCode && x.Current && x.IsPublished).ToList().OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault();
                var currentUser = realm.Find<RealmUser>(CurrentUser.Id);

                // These are assigned inside the write delegate and read after it returns, which is
                // why they are declared outside it.
                RealmIssue newIssue = null;
                RealmIssueStatusHistory newIssueStatusHistory = null;
                List<RealmIssueFieldHistory> newIssueFieldHistories = new List<RealmIssueFieldHistory>();
                // Everything in this delegate commits together when it returns; if any step
                // throws, Realm rolls the transaction back and none of the records is kept.
                realm.Write(() =>
                {
                    //issue
                    newIssue = new RealmIssue
                    {
                        Id = _issueIdGenerator.NewId(),
                        X = issueInfo.Coordinates.X,
                        Y = issueInfo.Coordinates.Y,
                        Drawing = realmDrawing,
                        DrawingId = realmDrawing.Id,
                        Location = realmLocation,
                        LocationId = realmLocation.Id,
                        IssueProfile = realmIssueProfile,
                        IssueProfileId = realmIssueProfile.Id,
                        IssueTemplate = realmIssueTemplate,
                        IssueTemplateCode = realmIssueTemplate.Code,
                        IssueTemplateId = realmIssueTemplate.Id,
                        CreatedDate = createdDate,
                        CreatedByUser = currentUser,
                        CreatedByUserId = currentUser.Id,
                        CreatedByTeam = realmCreatedByTeam,
                        CreatedByTeamId = realmCreatedByTeam.Id,
                        ClientId = string.Empty,
                        Number = -1,
                        NeedSync = true,
                    };

                    // With update: false, Realm adds a new object rather than overwriting one with
                    // the same primary key. The issue starts with Number -1, an empty ClientId and
                    // NeedSync set. It has to be in the realm before the status and field history
                    // calls below receive it.
                    realm.Add(newIssue, update: false);

                    //issue status history
                    var defaultRealmIssueStatus = _issueStatusServiceInternal.GetDefaultIssueStatus(realm, realmIssueTemplate);
                    // The default status of the chosen template becomes the first status history
                    // entry, dated createdDate.
                    newIssueStatusHistory = _issueStatusServiceInternal.AddIssueStatusHistory(realm, newIssue, defaultRealmIssueStatus, createdDate);

                    //issue field history
                    var realmIssueFieldHistories = _issueFieldServiceInternal.AddReadOnlyIssueFieldHistory(realm, newIssue, createdDate);
                    // Copied into the outer list so the histories can still be converted after the
                    // write block ends.
                    newIssueFieldHistories.AddRange(realmIssueFieldHistories);

                    //add issue controller
                    var creatorIssueController = new RealmIssueController
                    {
                        Id = _issueControllerIdGenerator.NewId(),
                        CreatedByUser = currentUser,
                        CreatedByUserId = currentUser.Id,
                        CreatedByTeam = realmCreatedByTeam,
                        CreatedByTeamId = realmCreatedByTeam.Id,
                        CreatedDate = createdDate,
                        Issue = newIssue,
                        IssueId = newIssue.Id,
                        Team = realmCreatedByTeam,
                        TeamId = realmCreatedByTeam.Id,
                        NeedSync = true,
                    };
                    // The creating team becomes the issue's controller, so CreatedByTeam and Team
                    // hold the same team.
                    realm.Add(creatorIssueController, update: false);

                    //add issue team participant
                    var defaultIssueTeamParticipant = new RealmIssueTeamParticipant
                    {
                        Id = Helper.IdHelper.GetNewId(),
                        CreatedByUser = currentUser,
                        CreatedByUserId = currentUser.Id,
                        CreatedByTeam = realmCreatedByTeam,
                        CreatedByTeamId = realmCreatedByTeam.Id,
                        CreatedDate = createdDate,
                        Issue = newIssue,
                        IssueId = newIssue.Id,
                        Team = realmCreatedByTeam,
                        TeamId = realmCreatedByTeam.Id,
                        NeedSync = true,
                    };
                    // The same team is also recorded as a participant of the issue, under the same
                    // user, team and date.
                    realm.Add(defaultIssueTeamParticipant, update: false);
                });


                // One conversion context covers the issue and its histories, and all conversions
                // run here on the realm thread, where the Realm objects may be read.
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    var newIssueEntityUnresolved = _issueEntityConverter.Convert(newIssue, conversionContext);
                    var newIssueStatusHistoryEntityUnresolved = _issueStatusHistoryEntityConverter.Convert(newIssueStatusHistory, conversionContext);
                    // ToList forces every field-history conversion before the context is disposed;
                    // a lazy Select would run after disposal and off the realm thread.
                    var newIssueFieldHistoriesEntityUnresolved = newIssueFieldHistories.Select(history => _issueFieldHistoryEntityConverter.Convert(history, conversionContext)).ToList();
                    return (newIssueEntityUnresolved, newIssueStatusHistoryEntityUnresolved, newIssueFieldHistoriesEntityUnresolved);
                }
            });

            // Each entity is resolved and announced before the next one is touched, so listeners
            // see the issue before its status history and field histories.
            var createdIssue = await unresolvedNewIssue.ResolveAsync();
            _issueEntityCreatedListener.EntityCreated(createdIssue);

            var createdIssueStatusHistory = await unresolvedIssueStatusHistory.ResolveAsync();
            _issueStatusHistoryEntityCreatedListener.EntityCreated(createdIssueStatusHistory);

            foreach (var unresolvedIssueFieldHistory in unresolvedIssueFieldHistories)
            {
                var newIssueFieldHistory = await unresolvedIssueFieldHistory.ResolveAsync();
                _issueFieldHistoryEntityCreatedListener.EntityCreated(newIssueFieldHistory);
            }

            // The caller gets the resolved issue, the same object that was passed to the created
            // listener.
            return createdIssue;
        }

        /// <summary>
        /// Returns one entry for each distinct template that at least one issue profile points to,
        /// where a profile's code maps to the newest current, published template of that code.
        /// Profiles are not filtered by Current here. Each entry carries the converted template and
        /// its converted statuses.
        /// </summary>
        public Task<IEnumerable<IIssueTemplateInfoAggregate>> GetAllCurrentIssueTemplateInfoAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IIssueTemplateInfoAggregate>>(realm =>
            {
                // Grouping by Code keeps one template per code, chosen by latest ReceivedDate and
                // then latest CreatedDate. The Current and IsPublished filter runs in the Realm
                // query, while grouping and ordering run in memory after ToList.
                var realmIssueTemplates = realm.All<RealmIssueTemplate>()
                                               .Where(t => t.Current && t.IsPublished)
                                               .ToList()
                                               .GroupBy(template => template.Code)
                                               .Select(group => group
                                                                .OrderByDescending(t => t.ReceivedDate)
                                                                .ThenByDescending(t => t.CreatedDate)
                                                                .FirstOrDefault());
                // Codes are unique after the grouping above, so ToDictionary cannot meet a
                // duplicate key.
                var realmIssueTemplatesDic = realmIssueTemplates.ToDictionary(template => template.Code);

                // Walks every profile, keeps the template its code maps to, drops profiles with no
                // match, and removes repeats by Id. For example, profiles P1 and P2 with code X,
                // plus P3 whose code Y has no current published template, give a single entry: the
                // X template. The order follows the order of the profiles.
                var realmIssueTemplatesList = realm.All<RealmIssueProfile>()
                                                   .ToList()
                                                   .Select(p =>
                                                   {
                                                       if (realmIssueTemplatesDic.TryGetValue(p.IssueTemplateCode, out var issueTemplate))
                                                       {
                                                           return issueTemplate;
                                                       }
                                                       return null;
                                                   })
                                                   .Where(t => t != null)
                                                   .DistinctBy(t => t.Id)
                                                   .ToList();

                // Every template is converted and resolved inside this using block; the final
                // ToList keeps that from running lazily after the context is disposed.
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return realmIssueTemplatesList
                           .Select(realmIssueTemplate =>
                           {
                               var issueTemplate = ConvertAndResolveRealmEntity(realmIssueTemplate, _issueTemplateEntityConverter, conversionContext);
                               // The statuses are copied out of the Realm relation with ToList and
                               // converted together in one bulk call.
                               var issueStatuses = BulkConvertAndResolveRealmEntities(realmIssueTemplate.IssueStatuses.ToList(), _issueStatusEntityConverter, conversionContext);
                               return new IssueTemplateInfoAggregate(issueTemplate)
                               {
                                   IssueTemplate = issueTemplate,
                                   IssueStatuses = issueStatuses
                               };
                           })
                           .ToList();
                }
            });
        }

        /// <summary>
        /// Unlike GetAllCurrentIssueTemplateInfoAsync, this keeps every stored template whose code
        /// is among the usable codes, with no Current or IsPublished filter and no grouping, so
        /// several versions of one code can all appear.
        /// </summary>
        public Task<IEnumerable<IIssueTemplateInfoAggregate>> GetAllIssueTemplateInfoAsync()
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IIssueTemplateInfoAggregate>>(realm =>
            {
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    // Fetched once, then tested with Contains against each template in memory.
                    var usableIssueTemplateCodes = _issueRealmHelper.GetCodesOfUsableIssueTemplates(realm);
                    return realm.All<RealmIssueTemplate>()
                                .ToList()
                                .Where(t => usableIssueTemplateCodes.Contains(t.Code))
                                .Select(realmIssueTemplate =>
                                {
                                    var issueTemplate = ConvertAndResolveRealmEntity(realmIssueTemplate, _issueTemplateEntityConverter, conversionContext);
                                    var issueStatuses = BulkConvertAndResolveRealmEntities(realmIssueTemplate.IssueStatuses.ToList(), _issueStatusEntityConverter, conversionContext);
                                    return new IssueTemplateInfoAggregate(issueTemplate)
                                    {
                                        IssueTemplate = issueTemplate,
                                        IssueStatuses = issueStatuses
                                    };
                                })
                                .ToList();
                }
            });
        }

        /// <summary>
        /// Lists creatable profiles across all subcategories by passing no subcategory.
        /// </summary>
        public Task<IEnumerable<IIssueProfileAggregate>> GetCreatableIssueProfilesAggregateAsync()
        {
            return GetCreatableIssueProfilesAggreagteWithOptionalSubcategoryAsync();
        }

        /// <summary>
        /// Limits the same listing to templates in the given subcategory; a null subcategory
        /// behaves like the overload without one.
        /// </summary>
        public Task<IEnumerable<IIssueProfileAggregate>> GetCreatableIssueProfilesAggregateAsync(ISubcategory subcategory)
        {
            return GetCreatableIssueProfilesAggreagteWithOptionalSubcategoryAsync(subcategory);
        }

        /// <summary>
        /// Converts the display field templates of the given template's display template on the
        /// realm thread, then resolves all of them concurrently with Task.WhenAll once the realm
        /// call has returned. The result keeps the order of IssueDisplayFieldTemplates, since
        /// WhenAll returns results in the order of its tasks. The template must exist in the realm
        /// and have a display template, because both are dereferenced directly.
        /// </summary>
        public async Task<IEnumerable<IIssueDisplayFieldTemplate>> GetIssueDisplayFieldTemplatesAsync(IIssueTemplate issueTemplate)
        {
            return (await Task.WhenAll((await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    // The inner ToList copies the Realm relation before Select, and the outer
                    // ToList forces every conversion to run inside the using block.
                    return realm
                            .Find<RealmIssueTemplate>(issueTemplate.Id)
                            .IssueDisplayTemplate
                            .IssueDisplayFieldTemplates
                            .ToList()
                            .Select(c => _issueDisplayFieldTemplateEntityConverter.Convert(c, conversionContext))
                            .ToList();
                }
            }))
             .Select(u => u.ResolveAsync())));
        }

        /// <summary>
        /// Loads the issue with its location and drawing, each converted and resolved inside the
        /// realm call. The issue must exist, because its Location is read without a null check; a
        /// missing location or drawing just leaves that property null.
        /// </summary>
        public Task<IIssueAggregate> GetIssueFromIdAsync(string issueId)
        {
            issueId.AssertNotNull(nameof(issueId));

            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IIssueAggregate>(realm =>
            {
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    var issue = realm.Find<RealmIssue>(issueId);
                    var issueEntity = ConvertAndResolveRealmEntity(issue, _issueEntityConverter, conversionContext);

                    var locationEntity = issue.Location != null ? ConvertAndResolveRealmEntity(issue.Location, _locationEntityConverter, conversionContext) : null;
                    var drawingEntity = issue.Drawing != null ? ConvertAndResolveRealmEntity(issue.Drawing, _drawingEntityConverter, conversionContext) : null;
                    // The converted issue is both the aggregate's root and its Issue property.
                    return new IssueAggregate(issueEntity)
                    {
                        Location = locationEntity,
                        Drawing = drawingEntity,
                        Issue = issueEntity
                    };
                }
            });
        }

        /// <summary>
        /// Returns the template that AddIssueAsync would attach for this profile: the newest
        /// current, published template with the profile's IssueTemplateCode. The conversion happens
        /// in the realm call, and resolution is awaited after it.
        /// </summary>
        public async Task<IIssueTemplate> GetTemplateForProfileAsync(IIssueProfile issueProfile)
        {
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                var realmIssueTemplates = realm.All<RealmIssueTemplate>()
                                               .Where(t => t.Code == issueProfile.IssueTemplateCode && t.Current && t.IsPublished)
                                               .ToList();
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    var realmIssueTemplate = realmIssueTemplates.OrderByDescending(t => t.ReceivedDate).ThenByDescending(t => t.CreatedDate).FirstOrDefault();
                    return _issueTemplateEntityConverter.Convert(realmIssueTemplate, conversionContext);
                }
            })).ResolveAsync();
        }

        public IObservable<IIssue> ObserveCreatedIssues() => _issueCreationObservable;

        /// <summary>
        /// Deletes the stored issue through the Realm remover inside a write transaction. Only
        /// after that call completes does it notify the deleted listener, passing the caller's own
        /// issue object rather than a reloaded one.
        /// </summary>
        public async Task RemoveIssueAsync(IIssue issue)
        {
            issue.AssertNotNull(nameof(issue));

            await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                realm.Write(() =>
                {
                    // The stored copy is looked up by Id on the realm thread, while the write
                    // transaction is open.
                    _realmIssueRemover.Remove(realm, realm.Find<RealmIssue>(issue.Id));
                });
            });

            _issueEntityDeletedListener.EntityDeleted(issue);
        }

        /// <summary>
        /// Applies only the coordinates from issueUpdateInfo. Without coordinates, the input issue
        /// is returned as is, with no realm access and no update notification. Otherwise X and Y
        /// are written, the issue is reconverted and resolved after the realm call, and that new
        /// entity goes to the updated listener and back to the caller.
        /// </summary>
        public async Task<IIssue> UpdateIssueAsync(IIssue issue, IssueUpdateInfo issueUpdateInfo)
        {
            issue.AssertNotNull(nameof(issue));

            if (!issueUpdateInfo.Coordinates.HasValue)
            {
                return issue;
            }

            var unresolvedNewIssue = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    //issue
                    var realmIssue = realm.Find<RealmIssue>(issue.Id);
                    if (issueUpdateInfo.Coordinates.HasValue)
                    {
                        // Only X and Y change; every other stored value of the issue stays as it
                        // was.
                        realm.Write(() =>
                        {
                            realmIssue.X = issueUpdateInfo.Coordinates.Value.X;
                            realmIssue.Y = issueUpdateInfo.Coordinates.Value.Y;
                        });
                    }

                    // Converted after the write, so the entity reflects the new coordinates.
                    return _issueEntityConverter.Convert(realmIssue, conversionContext);
                }
            });

            var newIssue = await unresolvedNewIssue.ResolveAsync();
            _issueEntityUpdatedListener.EntityUpdated(newIssue);

            return newIssue;
        }

        /// <summary>
        /// Builds the aggregates behind both GetCreatableIssueProfilesAggregateAsync overloads. A
        /// profile counts as creatable when it is current and its IssueTemplateCode has a current,
        /// published template, within the subcategory if one is given. Each aggregate carries the
        /// converted profile, the icon, title and custom positioning from that template's display
        /// template, and the colour of its first draft status.
        /// </summary>
        private Task<IEnumerable<IIssueProfileAggregate>> GetCreatableIssueProfilesAggreagteWithOptionalSubcategoryAsync(ISubcategory subcategory = null)
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IIssueProfileAggregate>>(realm =>
            {
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    // Only current profiles are considered here, unlike in
                    // GetAllCurrentIssueTemplateInfoAsync.
                    var realmIssueProfiles = realm.All<RealmIssueProfile>()
                                                  .Where(x => x.Current)
                                                  .ToList();

                    IEnumerable<RealmIssueTemplate> realmIssueTemplates = realm.All<RealmIssueTemplate>()
                                                                               .Where(t => t.Current && t.IsPublished);

                    // The subcategory filter runs in memory after ToList and compares against the
                    // Id captured just before.
                    if (subcategory != null)
                    {
                        var subcategoryId = subcategory.Id;
                        realmIssueTemplates = realmIssueTemplates
                                              .ToList()
                                              .Where(t => t.SubcategoryId == subcategoryId);
                    }

                    // The same newest-per-code rule as elsewhere: within each code the latest
                    // ReceivedDate wins, and ties fall to the latest CreatedDate, so ToDictionary
                    // gets exactly one entry per code.
                    var realmIssueTemplatesDic = realmIssueTemplates
                                                 .ToList()
                                                 .GroupBy(template => template.Code)
                                                 .Select(group => group
                                                                  .OrderByDescending(t => t.ReceivedDate)
                                                                  .ThenByDescending(t => t.CreatedDate)
                                                                  .FirstOrDefault())
                                                 .ToDictionary(template => template.Code);



                    // Profiles whose code has no entry in the dictionary are dropped, so the
                    // indexer below always finds its key. Several profiles that share a code each
                    // get their own aggregate over the same template.
                    var result = realmIssueProfiles
                                 .Where(p => realmIssueTemplatesDic.ContainsKey(p.IssueTemplateCode))
                                 .Select(realmIssueProfile =>
                                 {
                                     var realmIssueTemplate = realmIssueTemplatesDic[realmIssueProfile.IssueTemplateCode];
                                     var issueProfile = ConvertAndResolveRealmEntity(realmIssueProfile, _issueProfileEntityConverter, conversionContext);
                                     // Draft statuses are ordered by Sort ascending and the first
                                     // one's Color is taken, or null when there is no draft
                                     // status. For example, drafts with Sort 2 and Sort 1 give the
                                     // Sort 1 colour.
                                     var draftColor = realmIssueTemplate?.IssueStatuses.Where(s => s.IsDraft).OrderBy(s => s.Sort).FirstOrDefault()?.Color;

                                     // A null draft colour becomes an empty string before ToColor
                                     // converts it.
                                     return new IssueProfileAggregate(issueProfile)
                                     {
                                         IssueProfile = issueProfile,
                                         IssueTemplateIcon = realmIssueTemplate.IssueDisplayTemplate.Icon,
                                         IssueTemplateTitle = realmIssueTemplate.Title,
                                         IssueTemplateUsingCustomPositioning = realmIssueTemplate.IssueDisplayTemplate.CustomPositioning,
                                         IssueDraftStatusColor = (draftColor ?? string.Empty).ToColor()
                                     };
                                 });
                    // Materialized here so that conversion runs inside the using block and on the
                    // realm thread, not later when the caller enumerates.
                    return result.ToList();
                }
            });
        }
    }
}
