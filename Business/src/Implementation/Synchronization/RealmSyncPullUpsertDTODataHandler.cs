/*
 * Writes one pulled sync chunk (a SyncPullUpsertDTO) into the local Realm database. It converts
 * each DTO collection to Realm objects and upserts them in an order where referenced entities are
 * written before the entities that point at them. HandleAsync runs the whole pass on the realm
 * thread supplied by the synchronization context. It returns the per-entity insert failures
 * collected along the way instead of throwing them. Each Handle method takes resolvers from one
 * RealmResolverProvider shared across the chunk, and the converters use those resolvers to look up
 * referenced Realm objects by id. The nested helper materializes, converts and bulk-upserts each
 * collection, falling back to one-by-one adds when the bulk add fails with two specific Realm
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Exceptions.Synchronization;
using Business.Extension;
using Business.Extension.Category;
using Business.Extension.ExternalDataCapture;
using Business.Extension.Resource;
using Business.Implementation.Synchronization.Context;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using CoreWebApi.Models.Interface;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.ComputedField;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;
using Realms.Exceptions;

namespace Business.Implementation.Synchronization
{
    internal partial class RealmSyncPullUpsertDTODataHandler : IRealmRemoteDataHandler<SyncPullUpsertDTO>
    {
        /// <summary>
        /// Used for the chunk-wide timing in HandleAsync, the lazy debug summary, and handed to the
        /// nested helper for its per-collection timings.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Only the resource converter needs this; it is passed straight into ResourceDTO.ToDB for
        /// every resource in every chunk.
        /// </summary>
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;
        /// <summary>
        /// Counts chunks this instance has finished handling; it is read only to number the debug
        /// summary, so the first chunk logs as "chunk 1".
        /// </summary>
        private int _processChunkCount = 0;

        public RealmSyncPullUpsertDTODataHandler(
            ILogger logger,
            IEnumConverter<ResourceType> resourceTypeEnumConverter)
        {
            // Both dependencies are checked before any field is set, so a null argument fails
            // construction rather than a later sync.
            logger.AssertNotNull(nameof(logger));
            resourceTypeEnumConverter.AssertNotNull(nameof(resourceTypeEnumConverter));

            _logger = logger;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;
        }

        /// <summary>
        /// The returned collection holds only failures caught in the helper's per-entity fallback;
        /// it is filled while the realm-thread callback runs and handed back once that await
        /// completes.
        /// </summary>
        public async Task<IEnumerable<SynchronizationMinorErrorException>> HandleAsync(
            IRealmSynchronizationContext context,
            SyncPullUpsertDTO data)
        {
            // The timing scope wraps the await, so the logged time includes waiting for the realm
            // thread as well as all conversions and inserts.
            using (_logger.Time($"Handling SyncPullUpsertDTO", LogLevel.Info))
            {
                // Each entity that the fallback path could not insert appends one item here; an
                // empty result means no such failure occurred in this chunk.
                var exceptions = new LinkedList<SynchronizationMinorErrorException>();
                // The lambda captures both the carrier list and the DTO, and the realm instance r
                // it receives is the one every resolver and insert below uses.
                await context.ExecuteInRealmThreadAsync(r => HandleEntitiesInDependencyOrder(r, exceptions, data));
                return exceptions;
            }
        }

        /// <summary>
        /// The group order below is the dependency order: each later group's converters resolve
        /// entities that an earlier group, or an earlier step in the same group, has already
        /// upserted.
        /// </summary>
        private void HandleEntitiesInDependencyOrder(
            Realms.Realm realm,
            ICollection<SynchronizationMinorErrorException> exceptions,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            // The summary is built before any insert, so its chunk number uses the counter value
            // from before this chunk is counted.
            LogDTOInfo(syncPullUpsertDTO);

            // With using var, both objects are disposed at the end of this method in reverse
            // order, the helper first and then the provider, including when an exception leaves
            // the method.
            using var realmResolverProvider = new RealmResolverProvider(realm);
            // Passing CancellationToken.None means the helper's ThrowIfCancellationRequested
            // checks never throw on this path.
            using var databaseHelper = new SyncDtoEntitiesToRealmDatabaseHelper(
                _logger,
                realm,
                realmResolverProvider,
                CancellationToken.None,
                exceptions);

            // Resources come first because presets, documents, drawings, issue field histories,
            // form page templates and form field histories all resolve RealmResource.
            HandleResourceRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandleCompanyRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandleDashboardRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandleDocumentRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandlePlanRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            // Categories and their subcategories must precede issues and processes, whose
            // templates resolve RealmSubcategory.
            HandleCategoryInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandleIssueRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            // Processes and process templates precede forms, since form templates hang off
            // ProcessTemplates and forms resolve RealmProcess.
            HandleProcessRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            HandleFormRelatedEntitiesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            // Comments run after issues and forms because their converters resolve the owning
            // issue or form.
            HandleCommentEntitiesWithSelfDependency(databaseHelper, syncPullUpsertDTO);
            HandleComputationTemplatesInDependencyOrder(databaseHelper, syncPullUpsertDTO);
            // Incremented only after every group returns; if any group throws, the count stays the
            // same and the next chunk logs the same number.
            _processChunkCount++;
        }

        private void HandleResourceRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            // DistinctBy keeps the first resource seen for each Id, so ids [5, 7, 5] become [5,
            // 7]. No other collection in this file is deduplicated before insert.
            var resources = Enumerable.DistinctBy(syncPullUpsertDTO.Resources, r => r.Id).ToList();

            databaseHelper.InsertToRealm(
                resources,
                o => o.ToDB(_resourceTypeEnumConverter));
        }

        private void HandleCompanyRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            // Each Resolve is captured once as a delegate and reused by every converter call in
            // this group.
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var resourceResolver = realmResolverProvider.GetResolver<RealmResource>().Resolve;
            var teamProfileResolver = realmResolverProvider.GetResolver<RealmTeamProfile>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Users and team profiles are inserted first because no converter here gives them a
            // resolver. Teams then resolve profiles, and tags and team users resolve teams, with
            // team users also resolving users.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Users,
                o => o.ToDB());
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.TeamProfiles,
                o => o.ToDB());
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Teams,
                o => o.ToDB(teamProfileResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.TeamTags,
                o => o.ToDB(teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.TeamUsers,
                o => o.ToDB(userResolver, teamResolver));
            // Presets sit in this group but depend only on resources, which the earlier resource
            // group has already inserted.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Presets,
                o => o.ToDB(resourceResolver));
        }

        private void HandleDashboardRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Dashboards resolve users and teams, both upserted by the company group that runs
            // just before.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Dashboards,
                o => o.ToDB(userResolver, teamResolver));
        }

        private void HandleDocumentRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var bundleResolver = realmResolverProvider.GetResolver<RealmBundle>().Resolve;
            var documentResolver = realmResolverProvider.GetResolver<RealmDocument>().Resolve;
            var resourceResolver = realmResolverProvider.GetResolver<RealmResource>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Documents and bundles are both inserted before BundleDocuments, whose converter
            // resolves one of each.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Documents,
                o => o.ToDB(userResolver, teamResolver, resourceResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Bundles,
                o => o.ToDB());
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.BundleDocuments,
                o => o.ToDB(bundleResolver, documentResolver));
        }

        private void HandlePlanRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var drawingResolver = realmResolverProvider.GetResolver<RealmDrawing>().Resolve;
            var drawingSetResolver = realmResolverProvider.GetResolver<RealmDrawingSet>().Resolve;
            var locationResolver = realmResolverProvider.GetResolver<RealmLocation>().Resolve;
            var resourceResolver = realmResolverProvider.GetResolver<RealmResource>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // The chain is drawing sets, then drawings, then everything that resolves a drawing
            // (tags, drill-downs, locations), and finally location tags, which resolve locations.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.DrawingSets,
                o => o.ToDB(userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Drawings,
                o => o.ToDB(drawingSetResolver, userResolver, teamResolver, resourceResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.DrawingTags,
                o => o.ToDB(drawingResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.DrillDowns,
                o => o.ToDB(drawingResolver, userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Locations,
                o => o.ToDB(drawingResolver, userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.LocationTags,
                o => o.ToDB(locationResolver));
        }

        private void HandleCategoryInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var categoryResolver = realmResolverProvider.GetResolver<RealmCategory>().Resolve;

            // A null Categories collection becomes empty. The sequence is enumerated twice, once
            // for the ordering and once for the nested subcategories.
            var categoryDTOs = syncPullUpsertDTO.Categories ?? Enumerable.Empty<SyncCategoryDTO>();
            // ReceivedDate is the primary key of the sort and CreatedDate only breaks ties; two
            // categories with equal ReceivedDate are inserted earliest-created first.
            var orderedCategoryDTOs = categoryDTOs.OrderBy(c => c.ReceivedDate).ThenBy(c => c.CreatedDate);
            databaseHelper.InsertToRealm(
                orderedCategoryDTOs,
                o => o.ToDB());
            // Subcategories come only from each category's nested list, so every category's
            // Subcategories must be non-null for SelectMany. They are inserted after all
            // categories so the category resolver can find each parent.
            var subcategoryDTOs = categoryDTOs.SelectMany(c => c.Subcategories);
            var orderedSubcategoryDTOs = subcategoryDTOs.OrderBy(c => c.ReceivedDate).ThenBy(c => c.CreatedDate);
            databaseHelper.InsertToRealm(
                orderedSubcategoryDTOs,
                o => o.ToDB(categoryResolver));
        }

        private void HandleIssueRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var issueFieldTemplateResolver = realmResolverProvider.GetResolver<RealmIssueFieldTemplate>().Resolve;
            var issueProfileResolver = realmResolverProvider.GetResolver<RealmIssueProfile>().Resolve;
            var issueResolver = realmResolverProvider.GetResolver<RealmIssue>().Resolve;
            var issueStatusResolver = realmResolverProvider.GetResolver<RealmIssueStatus>().Resolve;
            var issueTemplateResolver = realmResolverProvider.GetResolver<RealmIssueTemplate>().Resolve;
            var resourceResolver = realmResolverProvider.GetResolver<RealmResource>().Resolve;
            var subcategoryResolver = realmResolverProvider.GetResolver<RealmSubcategory>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Here the issueFieldTemplateResolver will not throw the issue field template not found issue.
            // Since the current logic is not handling the Issue CRUD history entries in the issue table properly.
            realmResolverProvider.GetResolver<RealmIssueFieldTemplate>().AllowDependencyNotFound();

            // Workaround: relationship between planning and issue is not handled correctly.
            // Here the planning resolvers will not throw planning not found issue.
            var notFoundToleratedDrawingResolver = realmResolverProvider.GetResolver<RealmDrawing>().AllowDependencyNotFound().Resolve;
            // Only the Issues converter receives the two tolerant resolvers; every other converter
            // in this group gets the regular resolvers.
            var notFoundToleratedLocationResolver = realmResolverProvider.GetResolver<RealmLocation>().AllowDependencyNotFound().Resolve;

            // Profiles precede their tags, and templates precede the statuses and field templates
            // nested in them. Issues come next, and every per-issue collection that resolves
            // RealmIssue follows.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueProfiles,
                o => o.ToDB(userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueProfileTags,
                o => o.ToDB(issueProfileResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueTemplates,
                o => o.ToDB(subcategoryResolver));
            // Statuses and field templates are flattened from each IssueTemplate rather than read
            // from top-level collections. They are inserted after the templates so
            // issueTemplateResolver finds their parent, and before the histories that resolve
            // them.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueTemplates.SelectMany(t => t.IssueStatuses),
                o => o.ToDB(issueTemplateResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueTemplates.SelectMany(t => t.IssueFieldTemplates),
                o => o.ToDB(issueTemplateResolver));
            // Issues resolve profiles and templates inserted just above, and drawings and
            // locations through the tolerant resolvers.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Issues,
                o => o.ToDB(notFoundToleratedDrawingResolver, notFoundToleratedLocationResolver,
                    userResolver, teamResolver, issueProfileResolver, issueTemplateResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueControllers,
                o => o.ToDB(userResolver, teamResolver, issueResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueStatusHistories,
                o => o.ToDB(userResolver, teamResolver, issueResolver, issueStatusResolver));
            // Field histories use the most resolvers of any issue collection, including the field
            // template resolver whose not-found handling is changed above.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueFieldHistories,
                o => o.ToDB(issueTemplateResolver, issueResolver, issueFieldTemplateResolver, userResolver, teamResolver,
                    resourceResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueAssignees,
                o => o.ToDB(userResolver, teamResolver, issueResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueUserParticipants,
                o => o.ToDB(userResolver, teamResolver, issueResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueTeamParticipants,
                o => o.ToDB(userResolver, teamResolver, issueResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueSubscribers,
                o => o.ToDB(userResolver, teamResolver, issueResolver));
            // A null IssueDataCaptureTemplates is replaced by an empty sequence; these entries
            // resolve only their issue template.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.IssueDataCaptureTemplates ?? Enumerable.Empty<SyncDataCaptureTemplateDTO>(),
                o => o.ToDB(issueTemplateResolver));
        }

        private void HandleProcessRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var processProfileResolver = realmResolverProvider.GetResolver<RealmProcessProfile>().Resolve;
            var processResolver = realmResolverProvider.GetResolver<RealmProcess>().Resolve;
            var processTemplateResolver = realmResolverProvider.GetResolver<RealmProcessTemplate>().Resolve;
            var subcategoryResolver = realmResolverProvider.GetResolver<RealmSubcategory>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Processes are the only converter here given the location resolver, and it is the
            // not-found-tolerant one.
            var notFoundToleratedLocationResolver = realmResolverProvider.GetResolver<RealmLocation>().AllowDependencyNotFound().Resolve;

            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessProfiles,
                o => o.ToDB(userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessProfileTags,
                o => o.ToDB(processProfileResolver));
            // ProcessTemplates are upserted here; the form group later reads the same DTO list
            // again to reach the form templates nested inside it.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTemplates,
                o => o.ToDB(subcategoryResolver));
            // Processes need their template and profile, both inserted in the two steps above.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Processes,
                o => o.ToDB(notFoundToleratedLocationResolver, processTemplateResolver, processProfileResolver, userResolver, teamResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessUserParticipants,
                o => o.ToDB(userResolver, teamResolver, processResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTeamParticipants,
                o => o.ToDB(userResolver, teamResolver, processResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessControllers,
                o => o.ToDB(userResolver, teamResolver, processResolver));
        }


        private void HandleFormRelatedEntitiesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var drawingResolver = realmResolverProvider.GetResolver<RealmDrawing>().Resolve;
            var formFieldTemplateResolver = realmResolverProvider.GetResolver<RealmFormFieldTemplate>().Resolve;
            var formProfileResolver = realmResolverProvider.GetResolver<RealmFormProfile>().Resolve;
            var formResolver = realmResolverProvider.GetResolver<RealmForm>().Resolve;
            var formStatusResolver = realmResolverProvider.GetResolver<RealmFormStatus>().Resolve;
            var formTemplateResolver = realmResolverProvider.GetResolver<RealmFormTemplate>().Resolve;
            var locationResolver = realmResolverProvider.GetResolver<RealmLocation>().Resolve;
            var processResolver = realmResolverProvider.GetResolver<RealmProcess>().Resolve;
            var processTemplateResolver = realmResolverProvider.GetResolver<RealmProcessTemplate>().Resolve;
            var resourceResolver = realmResolverProvider.GetResolver<RealmResource>().Resolve;
            var subcategoryResolver = realmResolverProvider.GetResolver<RealmSubcategory>().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;


            // Form profiles resolve only users and teams, so they can be inserted before any
            // template.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormProfiles,
                o => o.ToDB(userResolver, teamResolver));
            // Form templates are nested under ProcessTemplates, so ProcessTemplates and each
            // FormTemplates list must be non-null. The nested projection is re-evaluated for each
            // of the next four calls.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates),
                o => o.ToDB(processTemplateResolver));
            // Statuses, page templates and field templates are inserted after their form template
            // so formTemplateResolver can find it. Forms and the form histories that resolve them
            // are inserted later.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormStatuses),
                o => o.ToDB(formTemplateResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormPageTemplates),
                o => o.ToDB(formTemplateResolver, resourceResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.ProcessTemplates.SelectMany(t => t.FormTemplates).SelectMany(t => t.FormFieldTemplates),
                o => o.ToDB(formTemplateResolver));
            // Forms resolve their template and profile from this group and their process from the
            // process group.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.Forms,
                o => o.ToDB(formTemplateResolver, formProfileResolver, processResolver, userResolver, teamResolver));
            // Field and status histories come after forms and after the field templates and
            // statuses they reference.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormFieldHistories,
                o => o.ToDB(formResolver, formFieldTemplateResolver, userResolver, teamResolver, resourceResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormStatusHistories,
                o => o.ToDB(formStatusResolver, userResolver, teamResolver, formResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormAssignees,
                o => o.ToDB(userResolver, teamResolver, formResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormSubscribers,
                o => o.ToDB(userResolver, teamResolver, formResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormUserParticipants,
                o => o.ToDB(userResolver, teamResolver, formResolver));
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormTeamParticipants,
                o => o.ToDB(userResolver, teamResolver, formResolver));
            // A null FormDataCaptureTemplates is replaced by an empty sequence.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.FormDataCaptureTemplates ?? Enumerable.Empty<SyncDataCaptureTemplateDTO>(),
                o => o.ToDB(formTemplateResolver));
            // These entries resolve only processes; a null collection is replaced by an empty
            // sequence.
            databaseHelper.InsertToRealm(
                syncPullUpsertDTO.InaccessibleFormPercentageCompletes ?? Enumerable.Empty<SyncPullInaccessibleFormPercentageCompleteDTO>(),
                o => o.ToDB(processResolver));
        }

        private void HandleCommentEntitiesWithSelfDependency(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            // The two comment kinds do not reference each other, so their relative order is not
            // constrained by the code here.
            InsertIssueCommentEntitiesInTimeOrdering(databaseHelper, syncPullUpsertDTO);
            InsertFormCommentEntitiesInTimeOrdering(databaseHelper, syncPullUpsertDTO);
        }

        private void InsertIssueCommentEntitiesInTimeOrdering(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var issueResolver = realmResolverProvider.GetResolver<RealmIssue>().Resolve;
            // The comment resolver is the only one in this method built with AllowNullId, and it
            // is given to the comment converter alongside the issue resolver.
            var issueCommentResolver = realmResolverProvider.GetResolver<RealmIssueComment>().AllowNullId().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Comments are converted and inserted in ReceivedDate order, with CreatedDate breaking
            // ties. IssueComments must be non-null, as it is not coalesced.
            var orderedIssueCommentDTOs = syncPullUpsertDTO.IssueComments.OrderBy(c => c.ReceivedDate).ThenBy(c => c.CreatedDate);

            databaseHelper.InsertToRealm(
                orderedIssueCommentDTOs,
                o => o.ToDB(userResolver, teamResolver, issueResolver, issueCommentResolver));
        }

        private void InsertFormCommentEntitiesInTimeOrdering(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var formResolver = realmResolverProvider.GetResolver<RealmForm>().Resolve;
            // As with issue comments, the comment resolver passed to the form comment converter is
            // the one built with AllowNullId.
            var formCommentResolver = realmResolverProvider.GetResolver<RealmFormComment>().AllowNullId().Resolve;
            var teamResolver = realmResolverProvider.GetResolver<RealmTeam>().Resolve;
            var userResolver = realmResolverProvider.GetResolver<RealmUser>().Resolve;

            // Same ordering rule as issue comments; FormComments must be non-null.
            var orderedFormCommentDTOs = syncPullUpsertDTO.FormComments.OrderBy(c => c.ReceivedDate).ThenBy(c => c.CreatedDate);

            databaseHelper.InsertToRealm(
                orderedFormCommentDTOs,
                o => o.ToDB(userResolver, teamResolver, formResolver, formCommentResolver));
        }

        private void HandleComputationTemplatesInDependencyOrder(
            SyncDtoEntitiesToRealmDatabaseHelper databaseHelper,
            SyncPullUpsertDTO syncPullUpsertDTO)
        {

            // Computation templates are inserted before their input and output mappings so the
            // resolver below can find each template.
            var realmResolverProvider = databaseHelper.RealmResolverProvider;
            var computationTemplateResolver = realmResolverProvider.GetResolver<RealmComputationTemplate>().Resolve;

            // A null collection becomes empty; the sequence is enumerated twice, first for the
            // templates and then for their mappings.
            var computationTemplates = syncPullUpsertDTO.ComputationTemplates ?? Enumerable.Empty<SyncComputationTemplateDTO>();
            databaseHelper.InsertToRealm(
                computationTemplates,
                ct => ct.ToDB());
            // Each template's inputs are inserted, then its outputs, one template at a time.
            foreach (var computationTemplate in computationTemplates)
            {
                // The resolver runs once per mapping inside Select, so a template with 2 inputs
                // and 1 output triggers 3 lookups. This call skips the helper's empty-list return
                // and timing logs, and Inputs and Outputs must be non-null.
                databaseHelper.InsertRealmEntitiesToRealmDatabase(
                    computationTemplate.Inputs.Select(m => m.ToDB(
                        computationTemplateResolver(computationTemplate.Id),
                        RealmComputationCellAttributeMappingType.Input)).ToList());
                databaseHelper.InsertRealmEntitiesToRealmDatabase(
                    computationTemplate.Outputs.Select(m => m.ToDB(
                        computationTemplateResolver(computationTemplate.Id),
                        RealmComputationCellAttributeMappingType.Output)).ToList());
            }
        }

        private void LogDTOInfo(SyncPullUpsertDTO syncDTO)
        {
            // A factory is passed rather than a string, so the reflection and counting below run
            // only when the logger invokes it.
            _logger.LazyLog(LogLevel.Debug, () =>
            {
                var totalDtoCount = 0;
                var stringBuilder = new StringBuilder();
                stringBuilder.AppendLine($"Data for chunk {_processChunkCount + 1}");
                // Every public property of the DTO type is inspected, and only those whose type
                // implements IEnumerable are counted.
                var enumerableProperties = typeof(SyncPullUpsertDTO).GetProperties();
                foreach (var prop in enumerableProperties)
                {
                    if (typeof(System.Collections.IEnumerable).IsAssignableFrom(prop.PropertyType))
                    {
                        var values = prop.GetValue(syncDTO) as System.Collections.IEnumerable;
                        // A null collection counts as 0; Cast<object>().Count() enumerates the
                        // whole collection to count it.
                        var count = values?.Cast<object>().Count() ?? 0;
                        totalDtoCount += count;
                        // Empty collections get no line but still add 0 to the total. For example,
                        // Users 3 and Teams 2 with everything else empty give two lines and "Total
                        // DTO count: 5". Nested lists such as Subcategories are not counted.
                        if (count > 0)
                        {
                            stringBuilder.AppendLine($"\t - {prop.Name} DTO: {count}");
                        }
                    }
                }
                stringBuilder.AppendLine($"Total DTO count: {totalDtoCount}");
                return stringBuilder.ToString();
            });
        }

        private partial class SyncDtoEntitiesToRealmDatabaseHelper : IDisposable
        {
            /// <summary>
            /// The realm, provider and carrier fields are not readonly so Dispose can clear them.
            /// The carrier is the same collection HandleAsync returns.
            /// </summary>
            private readonly ILogger _logger;
            private Realm _realm;
            private IRealmResolverProvider _realmResolverProvider;
            private readonly CancellationToken _cancellationToken;
            private ICollection<SynchronizationMinorErrorException> _exceptions;

            /// <summary>
            /// No argument is validated here; the caller passes the realm, provider and exception
            /// list it owns.
            /// </summary>
            public SyncDtoEntitiesToRealmDatabaseHelper(
                ILogger logger,
                Realm realm,
                IRealmResolverProvider realmResolverProvider,
                CancellationToken cancellationToken,
                ICollection<SynchronizationMinorErrorException> exceptionCarrier)
            {
                _logger = logger;
                _realm = realm;
                _realmResolverProvider = realmResolverProvider;
                _cancellationToken = cancellationToken;
                _exceptions = exceptionCarrier;
            }

            /// <summary>
            /// The group handlers pull all their resolvers from this; it returns null once Dispose
            /// has run.
            /// </summary>
            public IRealmResolverProvider RealmResolverProvider => _realmResolverProvider;

            /// <summary>
            /// ToList materializes the sequence once, so an ordered or flattened query is not
            /// re-run for the count and the conversion. The List argument binds to the more
            /// specific IList overload, so this does not recurse; a null sequence makes ToList
            /// throw.
            /// </summary>
            public void InsertToRealm<TSyncDtoEntity, TRealmEntity>(
                IEnumerable<TSyncDtoEntity> syncDtoEntities, Func<TSyncDtoEntity, TRealmEntity> converter)
                where TSyncDtoEntity : ISyncedEntity
                where TRealmEntity : class, IRealmObject, IRealmEntity
            {
                InsertToRealm(syncDtoEntities.ToList(), converter);
            }

            /// <summary>
            /// Steps are a cancellation check, an early return on empty, conversion of the whole
            /// list, then one insert call; conversion finishes before anything from this list is
            /// added.
            /// </summary>
            public void InsertToRealm<TSyncDtoEntity, TRealmEntity>(
                IList<TSyncDtoEntity> syncDtoEntities, Func<TSyncDtoEntity, TRealmEntity> converter)
                where TSyncDtoEntity : ISyncedEntity
                where TRealmEntity : class, IRealmObject, IRealmEntity
            {
                _cancellationToken.ThrowIfCancellationRequested();
                // An empty list produces no conversion, no timing log lines and no Realm call.
                if (syncDtoEntities.Count == 0)
                {
                    return;
                }

                IList<TRealmEntity> realmEntities;

                // The labels include both type names and the element count, so a log line reads
                // like "Converting X to Y [n]".
                using (_logger.Time($"Converting {typeof(TSyncDtoEntity).Name} to {typeof(TRealmEntity).Name} [{syncDtoEntities.Count}]", LogLevel.Debug))
                {
                    realmEntities = ConvertSyncDtoEntitiesToRealmEntities(syncDtoEntities, converter);
                }

                using (_logger.Time($"Inserting {typeof(TRealmEntity).Name} [{syncDtoEntities.Count}]", LogLevel.Debug))
                {
                    InsertRealmEntitiesToRealmDatabase(realmEntities);
                }
            }

            /// <summary>
            /// Converts in list order; a converter that throws fails the whole chunk.
            /// </summary>
            private IList<TRealmEntity> ConvertSyncDtoEntitiesToRealmEntities<TSyncDtoEntity, TRealmEntity>(IList<TSyncDtoEntity> syncDtoEntities, Func<TSyncDtoEntity, TRealmEntity> converter)
            {
                return syncDtoEntities.Select(converter).ToList();
            }

            /// <summary>
            /// This is public so callers can insert already-converted objects, as the computation
            /// mappings do, bypassing the empty check and timings.
            /// </summary>
            public void InsertRealmEntitiesToRealmDatabase<TRealmEntity>(IList<TRealmEntity> realmEntities)
                where TRealmEntity : class, IRealmObject
            {
                _cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    // update: true upserts by primary key, so an entity already stored from an
                    // earlier chunk is overwritten instead of rejected.
                    _realm.Add(realmEntities, update: true);
                }
                catch (RealmException e) when (e is RealmInvalidTransactionException || e is RealmObjectManagedByAnotherRealmException)
                {
                    // RealmInvalidTransactionException: When schema is not match for some unknown reason (mostly being data having problem).
                    // RealmObjectManagedByAnotherRealmException: When objects with the same id (primary key) have been added more than once.
                    foreach (var realmEntity in realmEntities)
                    {
                        // Cancellation is rechecked per entity because the fallback loop can be
                        // long.
                        _cancellationToken.ThrowIfCancellationRequested();
                        try
                        {
                            // Each entity gets its own upsert, so a failing entity does not stop
                            // later ones in the list.
                            _realm.Add(realmEntity, update: true);
                        }
                        catch (Exception inserException)
                        {
                            // We swallow this exception and try again for other entities,
                            // such that even there are some entities that cannot be inserted (e.g. missing required FK reference),
                            // we can still insert other entities.
                            // Although the unhandled error case will never happen,
                            // we still want to prevent the app crash because it is worthy to sync a partial of the entities,
                            // rather than losing the entire chunk.
                            var id = (realmEntity as IRealmEntity)?.Id;
                            // The id is null when the entity is not an IRealmEntity. A RealmUser
                            // with Id 42 yields "RealmUser { Id = 42 }", and the message reads
                            // "Failed to insert { RealmUser { Id = 42 } }.".
                            var entityInfo = $"{realmEntity?.GetType().Name } {{ Id = {id} }}";
                            var failedToInsertDatabaseEntityException = new FailedToInsertDatabaseEntityException(
                                $"Failed to insert {{ {entityInfo} }}.", inserException);
                            // The failure goes into the caller's carrier list rather than being
                            // rethrown, which is how it reaches HandleAsync's return value.
                            _exceptions.Add(failedToInsertDatabaseEntityException);
                        }
                    }
                }
            }

            /// <summary>
            /// Dispose only drops references; it does not dispose the realm, and the provider is
            /// disposed by the caller's using. The helper must not be used afterwards, since _realm
            /// and RealmResolverProvider are then null.
            /// </summary>
            public void Dispose()
            {
                _realmResolverProvider = null;
                _realm = null;
                _exceptions = null;
            }
        }
    }
}
