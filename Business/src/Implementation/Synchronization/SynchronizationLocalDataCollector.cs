/*
 * Gathers the local Realm records flagged as needing sync and prepares them for a push: a DTO
 * payload for the records and a list of uploadable binary resources for their images and
 * documents. Both public methods share one snapshot of unsynced entities held in the
 * synchronization context. Whichever method runs first queries the realm and stores that snapshot,
 * and the other reuses it, so the payload and the resource list describe the same records. Every
 * Realm read and every conversion runs inside the project's ExecuteInRealmThreadAsync callback.
 * Resource streams are only opened later, when a consumer reads each adapter's lazy Stream.
 */
using System;
using TalreRen.RDrive.Synchronization.Contract;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using CoreWebApi.Sync;
using Business.Contract.Service.Resource;
using Business.Context.Project;
using Business.Implementation.Synchronization.Context;
using Business.Model.Converter.DataDTOConverter;
using Business.Resource;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Newtonsoft.Json;
using Realms;
using ResourceType = Business.Contract.Service.Resource.ResourceType;

namespace Business.Implementation.Synchronization
{
    /// <summary>
    /// Keeps no mutable state of its own; the cached snapshot, user and project all come from the
    /// injected synchronization context, so the collector can be reused across sync runs.
    /// </summary>
    internal class SynchronizationLocalDataCollector : ISynchronizationLocalDataCollector
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Each converter maps one Realm entity type to its sync DTO, and
        /// ConvertRealmUnsyncedEntitiesToSyncPushDto uses each one for exactly one list of the push
        /// payload.
        /// </summary>
        private readonly IDataDTOConverter<RealmIssue, SyncIssueDTO> _issueConverter;
        private readonly IDataDTOConverter<RealmIssueController, SyncIssueControllerDTO> _issueControllerConverter;
        private readonly IDataDTOConverter<RealmIssueComment, SyncIssueCommentDTO> _issueCommentConverter;
        private readonly IDataDTOConverter<RealmIssueStatusHistory, SyncIssueStatusHistoryDTO> _issueStatusHistoryConverter;
        private readonly IDataDTOConverter<RealmIssueFieldHistory, SyncIssueFieldHistoryDTO> _issueFieldHistoryConverter;
        private readonly IDataDTOConverter<RealmIssueAssignee, SyncIssueAssigneeDTO> _issueAssigneeConverter;
        private readonly IDataDTOConverter<RealmIssueUserParticipant, SyncIssueUserParticipantDTO> _issueUserParticipantConverter;
        private readonly IDataDTOConverter<RealmIssueTeamParticipant, SyncIssueTeamParticipantDTO> _issueTeamParticipantConverter;
        private readonly IDataDTOConverter<RealmIssueSubscriber, SyncIssueSubscriberDTO> _issueSubscriberConverter;
        private readonly IDataDTOConverter<RealmLocation, SyncLocationDTO> _locationConverter;
        private readonly IDataDTOConverter<RealmLocationTag, SyncLocationTagDTO> _locationTagConverter;
        private readonly IDataDTOConverter<RealmProcess, SyncProcessDTO> _processConverter;
        private readonly IDataDTOConverter<RealmProcessController, SyncProcessControllerDTO> _processControllerConverter;
        private readonly IDataDTOConverter<RealmProcessUserParticipant, SyncProcessUserParticipantDTO> _processUserParticipantConverter;
        private readonly IDataDTOConverter<RealmProcessTeamParticipant, SyncProcessTeamParticipantDTO> _processTeamParticipantConverter;
        private readonly IDataDTOConverter<RealmForm, SyncFormDTO> _formConverter;
        private readonly IDataDTOConverter<RealmFormFieldHistory, SyncFormFieldHistoryDTO> _formFieldHistoryConverter;
        private readonly IDataDTOConverter<RealmFormStatusHistory, SyncFormStatusHistoryDTO> _formStatusHistoryConverter;
        private readonly IDataDTOConverter<RealmFormAssignee, SyncFormAssigneeDTO> _formAssigneeConverter;
        private readonly IDataDTOConverter<RealmFormSubscriber, SyncFormSubscriberDTO> _formSubscriberConverter;
        private readonly IDataDTOConverter<RealmFormUserParticipant, SyncFormUserParticipantDTO> _formUserParticipantConverter;
        private readonly IDataDTOConverter<RealmFormTeamParticipant, SyncFormTeamParticipantDTO> _formTeamParticipantConverter;
        private readonly IDataDTOConverter<RealmFormComment, SyncFormCommentDTO> _formCommentConverter;
        private readonly IDataDTOConverter<RealmResource, SyncResourceDTO> _resourceConverter;
        /// <summary>
        /// The document and linked-document converters both produce SyncDocumentDTO, and their
        /// outputs are merged into the single LinkedDocuments list of the payload.
        /// </summary>
        private readonly IDataDTOConverter<RealmDocument, SyncDocumentDTO> _documentConverter;
        private readonly IDataDTOConverter<RealmLocalLinkedDocument, SyncDocumentDTO> _linkedDocumentConverter;
        /// <summary>
        /// Builds a resource description from an entity plus the current user and project; the
        /// ResourceType it returns decides whether CollectLocalResourcesAsync uploads that entity's
        /// file.
        /// </summary>
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;
        /// <summary>
        /// Supplies the project context, user, project and the shared UnsyncedRealmEntities
        /// snapshot that links the two collect methods.
        /// </summary>
        private readonly IRealmSynchronizationContext _realmSynchronizationContext;

        /// <summary>
        /// Dependencies are checked with AssertNotNull before any field is assigned, so a missing
        /// registration fails at construction instead of during a sync run.
        /// </summary>
        public SynchronizationLocalDataCollector(ILogger logger, IDataDTOConverter<RealmIssue, SyncIssueDTO> issueConverter, IDataDTOConverter<RealmIssueController, SyncIssueControllerDTO> issueControllerConverter, IDataDTOConverter<RealmIssueComment, SyncIssueCommentDTO> issueCommentConverter, IDataDTOConverter<RealmIssueStatusHistory, SyncIssueStatusHistoryDTO> issueStatusHistoryConverter, IDataDTOConverter<RealmIssueFieldHistory, SyncIssueFieldHistoryDTO> issueFieldHistoryConverter, IDataDTOConverter<RealmIssueAssignee, SyncIssueAssigneeDTO> issueAssigneeConverter, IDataDTOConverter<RealmIssueUserParticipant, SyncIssueUserParticipantDTO> issueUserParticipantConverter, IDataDTOConverter<RealmIssueTeamParticipant, SyncIssueTeamParticipantDTO> issueTeamParticipantConverter, IDataDTOConverter<RealmIssueSubscriber, SyncIssueSubscriberDTO> issueSubscriberConverter, IDataDTOConverter<RealmLocation, SyncLocationDTO> locationConverter, IDataDTOConverter<RealmLocationTag, SyncLocationTagDTO> locationTagConverter, IDataDTOConverter<RealmProcess, SyncProcessDTO> processConverter, IDataDTOConverter<RealmProcessController, SyncProcessControllerDTO> processControllerConverter, IDataDTOConverter<RealmProcessUserParticipant, SyncProcessUserParticipantDTO> processUserParticipantConverter, IDataDTOConverter<RealmProcessTeamParticipant, SyncProcessTeamParticipantDTO> processTeamParticipantConverter, IDataDTOConverter<RealmForm, SyncFormDTO> formConverter, IDataDTOConverter<RealmFormFieldHistory, SyncFormFieldHistoryDTO> formFieldHistoryConverter, IDataDTOConverter<RealmFormStatusHistory, SyncFormStatusHistoryDTO> formStatusHistoryConverter, IDataDTOConverter<RealmFormAssignee, SyncFormAssigneeDTO> formAssigneeConverter, IDataDTOConverter<RealmFormSubscriber, SyncFormSubscriberDTO> formSubscriberConverter, IDataDTOConverter<RealmFormUserParticipant, SyncFormUserParticipantDTO> formUserParticipantConverter, IDataDTOConverter<RealmFormTeamParticipant, SyncFormTeamParticipantDTO> formTeamParticipantConverter, IDataDTOConverter<RealmFormComment, SyncFormCommentDTO> formCommentConverter, IDataDTOConverter<RealmResource, SyncResourceDTO> resourceConverter, IDataDTOConverter<RealmDocument, SyncDocumentDTO> documentConverter, IDataDTOConverter<RealmLocalLinkedDocument, SyncDocumentDTO> linkedDocumentConverter, IRealmEntityResourceIdentifier realmEntityResourceIdentifier, IRealmSynchronizationContext synchronizationContext)
        {
            logger.AssertNotNull(nameof(logger));
            issueConverter.AssertNotNull(nameof(issueConverter));
            issueControllerConverter.AssertNotNull(nameof(issueControllerConverter));
            issueStatusHistoryConverter.AssertNotNull(nameof(issueStatusHistoryConverter));
            issueFieldHistoryConverter.AssertNotNull(nameof(issueFieldHistoryConverter));
            issueAssigneeConverter.AssertNotNull(nameof(issueAssigneeConverter));
            issueUserParticipantConverter.AssertNotNull(nameof(issueUserParticipantConverter));
            issueTeamParticipantConverter.AssertNotNull(nameof(issueTeamParticipantConverter));
            issueSubscriberConverter.AssertNotNull(nameof(issueSubscriberConverter));
            locationConverter.AssertNotNull(nameof(locationConverter));
            locationTagConverter.AssertNotNull(nameof(locationTagConverter));
            processConverter.AssertNotNull(nameof(processConverter));
            processControllerConverter.AssertNotNull(nameof(processControllerConverter));
            processUserParticipantConverter.AssertNotNull(nameof(processUserParticipantConverter));
            processTeamParticipantConverter.AssertNotNull(nameof(processTeamParticipantConverter));
            formConverter.AssertNotNull(nameof(formConverter));
            formFieldHistoryConverter.AssertNotNull(nameof(formFieldHistoryConverter));
            formStatusHistoryConverter.AssertNotNull(nameof(formStatusHistoryConverter));
            formAssigneeConverter.AssertNotNull(nameof(formAssigneeConverter));
            formSubscriberConverter.AssertNotNull(nameof(formSubscriberConverter));
            formUserParticipantConverter.AssertNotNull(nameof(formUserParticipantConverter));
            formTeamParticipantConverter.AssertNotNull(nameof(formTeamParticipantConverter));
            formCommentConverter.AssertNotNull(nameof(formCommentConverter));
            resourceConverter.AssertNotNull(nameof(resourceConverter));
            documentConverter.AssertNotNull(nameof(documentConverter));
            linkedDocumentConverter.AssertNotNull(nameof(linkedDocumentConverter));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));
            synchronizationContext.AssertNotNull(nameof(synchronizationContext));

            _logger = logger;
            _issueConverter = issueConverter;
            _issueControllerConverter = issueControllerConverter;
            _issueCommentConverter = issueCommentConverter;
            _issueStatusHistoryConverter = issueStatusHistoryConverter;
            _issueFieldHistoryConverter = issueFieldHistoryConverter;
            _issueAssigneeConverter = issueAssigneeConverter;
            _issueUserParticipantConverter = issueUserParticipantConverter;
            _issueTeamParticipantConverter = issueTeamParticipantConverter;
            _issueSubscriberConverter = issueSubscriberConverter;
            _locationConverter = locationConverter;
            _locationTagConverter = locationTagConverter;
            _processConverter = processConverter;
            _processControllerConverter = processControllerConverter;
            _processUserParticipantConverter = processUserParticipantConverter;
            _processTeamParticipantConverter = processTeamParticipantConverter;
            _formConverter = formConverter;
            _formFieldHistoryConverter = formFieldHistoryConverter;
            _formStatusHistoryConverter = formStatusHistoryConverter;
            _formAssigneeConverter = formAssigneeConverter;
            _formSubscriberConverter = formSubscriberConverter;
            _formUserParticipantConverter = formUserParticipantConverter;
            _formTeamParticipantConverter = formTeamParticipantConverter;
            _formCommentConverter = formCommentConverter;
            _resourceConverter = resourceConverter;
            _documentConverter = documentConverter;
            _linkedDocumentConverter = linkedDocumentConverter;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
            _realmSynchronizationContext = synchronizationContext;
        }

        /// <summary>
        /// Returns the push payload for all records in the snapshot; the task completes once the
        /// realm-thread callback has read and converted them.
        /// </summary>
        public Task<SyncPushDTO> CollectLocalDataAsync()
        {
            _logger.Debug("Collecting local data");

            // The project context is fetched on the calling thread and captured, so the same
            // context is used for reading and for every converter call.
            var projectContext = _realmSynchronizationContext.GetProjectContext();

            return projectContext.ProjectRealmService.ExecuteInRealmThreadAsync( realm =>
            {
                // Uses the cached snapshot when one exists; otherwise starts from an empty
                // container that is filled below.
                var unsyncedRealmEntities =
                    _realmSynchronizationContext.UnsyncedRealmEntities
                    ?? new UnsyncedRealmEntities();

                // The check reads the context property, not the local variable, because the local
                // is never null after the coalesce. The realm is queried only on the first call;
                // later calls reuse that snapshot even if more records were flagged since, until
                // something sets the property back to null.
                if (_realmSynchronizationContext.UnsyncedRealmEntities == null)
                {
                    CollectRealmUnsyncedEntities(realm, unsyncedRealmEntities);

                    _realmSynchronizationContext.UnsyncedRealmEntities = unsyncedRealmEntities;
                }

                // Conversion stays inside the callback because the snapshot holds live Realm
                // objects, which Realm only allows to be read on the thread that owns their realm.
                return ConvertRealmUnsyncedEntitiesToSyncPushDto(projectContext, unsyncedRealmEntities);
            });
        }

        /// <summary>
        /// Builds the list of binary files to upload for the same snapshot that
        /// CollectLocalDataAsync converts; only entities whose resource description has an expected
        /// type produce an entry.
        /// </summary>
        public Task<IEnumerable<IUploadableResource>> CollectLocalResourcesAsync()
        {
            _logger.Debug("Collecting local resources");

            var projectContext = _realmSynchronizationContext.GetProjectContext();
            // The resource service is captured by the lazy stream factories, so it is used when a
            // stream is first read, after this method has returned.
            var resourceService = projectContext.ResourceService;

            return projectContext.ProjectRealmService.ExecuteInRealmThreadAsync<IEnumerable<IUploadableResource>>(realm =>
            {
                // Collects entries from field-history images and linked documents; the list is
                // empty when nothing qualifies.
                var uploadableResources = new List<IUploadableResource>();

                var unsyncedRealmEntities =
                    _realmSynchronizationContext.UnsyncedRealmEntities
                    ?? new UnsyncedRealmEntities();

                // Same first-caller-fills rule as in CollectLocalDataAsync, so calling either
                // method first gives both the same snapshot.
                if (_realmSynchronizationContext.UnsyncedRealmEntities == null)
                {
                    CollectRealmUnsyncedEntities(realm, unsyncedRealmEntities);

                    _realmSynchronizationContext.UnsyncedRealmEntities = unsyncedRealmEntities;
                }

                // User and project are passed to the identifier so it can build each resource's
                // description for the current account and project.
                var user = _realmSynchronizationContext.User;
                var project = _realmSynchronizationContext.Project;

                // Only issue field histories that carry an image are considered; descriptions of
                // any other type are skipped.
                foreach (var realmIssueFieldHistory in unsyncedRealmEntities.IssueFieldHistories.Where(rh => rh.FieldHistoryImage != null))
                {
                    var resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(realmIssueFieldHistory, user, project);

                    if (resourceDescription.ResourceType == ResourceType.IssueFieldHistoryImage)
                    {
                        // The stream is wrapped in Lazy so the file is opened only when the
                        // uploader reads Value, and the async call is awaited synchronously at
                        // that moment. Length is the image FileSize, or 0 when it is missing; for
                        // example a FileSize of 2048 gives Length 2048.
                        uploadableResources.Add(new ResourceDescriptionAdapter(resourceDescription)
                        {
                            ResourceType = TalreRen.RDrive.Synchronization.Contract.ResourceType.IssueFieldHistory,
                            Stream = new Lazy<Stream>(() => resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read).Result),
                            Length = (ulong)(realmIssueFieldHistory.FieldHistoryImage?.FileSize ?? 0)
                        });
                    }
                }

                // Form field histories follow the same rule as issue field histories, with the
                // FormFieldHistoryImage type as the only accepted description.
                foreach (var realmFormFieldHistory in unsyncedRealmEntities.FormFieldHistories.Where(rh => rh.FieldHistoryImage != null))
                {
                    var resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(realmFormFieldHistory, user, project);

                    if (resourceDescription.ResourceType == ResourceType.FormFieldHistoryImage)
                    {
                        uploadableResources.Add(new ResourceDescriptionAdapter(resourceDescription)
                        {
                            ResourceType = TalreRen.RDrive.Synchronization.Contract.ResourceType.FormFieldHistory,
                            Stream = new Lazy<Stream>(() => resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read).Result),
                            Length = (ulong)(realmFormFieldHistory.FieldHistoryImage?.FileSize ?? 0)
                        });
                    }
                }

                // Pairs each description with its RealmResource so linked documents and new
                // document revisions go through one loop that needs both.
                var resourceDescriptions = new List<(IExtendedResourceDescription resourceDescription, RealmResource realmResource)>();

                // Linked documents without a DocumentResource are left out, so the loop below
                // always has a resource to read.
                resourceDescriptions.AddRange(
                    unsyncedRealmEntities.LinkedDocuments
                        .Where(d => d.DocumentResource != null)
                        .Select(realmLocalLinkedDocument =>
                            {
                                var resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(realmLocalLinkedDocument, user, project);
                                var resource = realmLocalLinkedDocument.DocumentResource;

                                return (resourceDescription, resource: resource);
                            }));

                // New document revisions are the documents whose DocumentResource was flagged for
                // sync by CollectRealmUnsyncedEntities.
                resourceDescriptions.AddRange(
                    unsyncedRealmEntities.NewDocumentRevisions
                        .Where(d => d.DocumentResource != null)
                        .Select(realmDocument =>
                        {
                            var resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(realmDocument, user, project);
                            var resource = realmDocument.DocumentResource;

                            return (resourceDescription, resource: resource);
                        }));

                // Only descriptions typed LinkedDocument become uploads; a pair whose description
                // has any other type is dropped here, whichever source it came from.
                foreach (var (resourceDescription, resource) in resourceDescriptions)
                {
                    if (resourceDescription.ResourceType == ResourceType.LinkedDocument)
                    {
                        // Id is replaced with the resource's own Id instead of the file name the
                        // adapter derived from ResourceId. The DocumentThumbnailImage type makes
                        // OverrideIfExist true for this entry.
                        var adapter = new ResourceDescriptionAdapter(resourceDescription)
                        {
                            Id = resource.Id,
                            ResourceType = TalreRen.RDrive.Synchronization.Contract.ResourceType.DocumentThumbnailImage,
                            Stream = new Lazy<Stream>(() => resourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Read).Result),
                            Length = (ulong)(resource?.FileSize ?? 0)
                        };
                        // Links the uploaded file to its owning entity through the resource's
                        // ReferenceEntityId.
                        adapter.MetaData.Add("linkedDocumentId", resource.ReferenceEntityId);
                        // Meta is a JSON object whose top-level keys are copied into the metadata.
                        // Dictionary.Add throws on a duplicate key, so Meta must not contain
                        // linkedDocumentId or repeat any key already added.
                        if(!string.IsNullOrEmpty(resource.Meta))
                        {
                            foreach (var metaDataKeyValuePair in JsonConvert.DeserializeObject<IDictionary<string, object>>(resource.Meta))
                            {
                                adapter.MetaData.Add(metaDataKeyValuePair);
                            }
                        }
                        uploadableResources.Add(adapter);
                    }
                }

                // The list is fully built inside the callback; only the streams remain deferred.
                return uploadableResources;
            });
        }

        /// <summary>
        /// Appends every record whose NeedSync flag is set, one query per entity type, into the
        /// given container. It adds rather than replaces, so it expects a fresh container, as both
        /// callers pass.
        /// </summary>
        private void CollectRealmUnsyncedEntities(Realm realm, UnsyncedRealmEntities unsyncedRealmEntities)
        {
            unsyncedRealmEntities.Issues.AddRange(realm.All<RealmIssue>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueControllers.AddRange(realm.All<RealmIssueController>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueComments.AddRange(realm.All<RealmIssueComment>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueStatusHistories.AddRange(realm.All<RealmIssueStatusHistory>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueAssignees.AddRange(realm.All<RealmIssueAssignee>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueUserParticipants.AddRange(realm.All<RealmIssueUserParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueTeamParticipants.AddRange(realm.All<RealmIssueTeamParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueSubscribers.AddRange(realm.All<RealmIssueSubscriber>().Where(x => x.NeedSync));
            unsyncedRealmEntities.Locations.AddRange(realm.All<RealmLocation>().Where(x => x.NeedSync));
            unsyncedRealmEntities.LocationTags.AddRange(realm.All<RealmLocationTag>().Where(x => x.NeedSync));
            unsyncedRealmEntities.Processes.AddRange(realm.All<RealmProcess>().Where(x => x.NeedSync));
            unsyncedRealmEntities.ProcessControllers.AddRange(realm.All<RealmProcessController>().Where(x => x.NeedSync));
            unsyncedRealmEntities.ProcessUserParticipants.AddRange(realm.All<RealmProcessUserParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.ProcessTeamParticipants.AddRange(realm.All<RealmProcessTeamParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.Forms.AddRange(realm.All<RealmForm>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormStatusHistories.AddRange(realm.All<RealmFormStatusHistory>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormComments.AddRange(realm.All<RealmFormComment>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormAssignees.AddRange(realm.All<RealmFormAssignee>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormSubscribers.AddRange(realm.All<RealmFormSubscriber>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormUserParticipants.AddRange(realm.All<RealmFormUserParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormTeamParticipants.AddRange(realm.All<RealmFormTeamParticipant>().Where(x => x.NeedSync));
            unsyncedRealmEntities.IssueFieldHistories.AddRange(realm.All<RealmIssueFieldHistory>().Where(x => x.NeedSync));
            unsyncedRealmEntities.FormFieldHistories.AddRange(realm.All<RealmFormFieldHistory>().Where(x => x.NeedSync));
            unsyncedRealmEntities.Resources.AddRange(realm.All<RealmResource>().Where(x => x.NeedSync));

            // Documents carry no flag of their own; they are taken when their DocumentResource
            // needs sync. The filter runs in memory after ToList, and the null-conditional chain
            // compared with true excludes documents without a resource.
            unsyncedRealmEntities.NewDocumentRevisions.AddRange(realm.All<RealmDocument>().ToList().Where(x => x?.DocumentResource?.NeedSync == true));

            // Linked documents are gathered last; their files and the new revisions above are
            // uploaded through CollectLocalResourcesAsync.
            unsyncedRealmEntities.LinkedDocuments.AddRange(realm.All<RealmLocalLinkedDocument>().Where(x => x.NeedSync));
        }

        /// <summary>
        /// Every list is materialized with ToList so each converter runs now, on the realm thread,
        /// rather than when the payload is serialized. Some property names differ from the
        /// snapshot's, for example IssueUserParticipants fills IssueParticipants. LinkedDocuments
        /// holds the linked documents first and then the new revisions; two linked documents and
        /// one revision give three entries.
        /// </summary>
        private SyncPushDTO ConvertRealmUnsyncedEntitiesToSyncPushDto(IProjectContext projectContext, UnsyncedRealmEntities unsyncedRealmEntities)
        {
            return new SyncPushDTO
            {
                Issues = unsyncedRealmEntities.Issues.Select(i => _issueConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueControllers = unsyncedRealmEntities.IssueControllers.Select(i => _issueControllerConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueComments = unsyncedRealmEntities.IssueComments.Select(i => _issueCommentConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueStatusHistories = unsyncedRealmEntities.IssueStatusHistories.Select(i => _issueStatusHistoryConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueFieldHistories = unsyncedRealmEntities.IssueFieldHistories.Select(i => _issueFieldHistoryConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueAssignees = unsyncedRealmEntities.IssueAssignees.Select(i => _issueAssigneeConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueParticipants = unsyncedRealmEntities.IssueUserParticipants.Select(i => _issueUserParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueTeamParticipants = unsyncedRealmEntities.IssueTeamParticipants.Select(i => _issueTeamParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                IssueSubscribers = unsyncedRealmEntities.IssueSubscribers.Select(i => _issueSubscriberConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                Locations = unsyncedRealmEntities.Locations.Select(i => _locationConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                LocationTags = unsyncedRealmEntities.LocationTags.Select(i => _locationTagConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                Processes = unsyncedRealmEntities.Processes.Select(i => _processConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                ProcessControllers = unsyncedRealmEntities.ProcessControllers.Select(i => _processControllerConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                ProcessParticipants = unsyncedRealmEntities.ProcessUserParticipants.Select(i => _processUserParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                ProcessTeamParticipants = unsyncedRealmEntities.ProcessTeamParticipants.Select(i => _processTeamParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                Forms = unsyncedRealmEntities.Forms.Select(i => _formConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormFieldHistories = unsyncedRealmEntities.FormFieldHistories.Select(i => _formFieldHistoryConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormStatusHistories = unsyncedRealmEntities.FormStatusHistories.Select(i => _formStatusHistoryConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormComments = unsyncedRealmEntities.FormComments.Select(i => _formCommentConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormAssignees = unsyncedRealmEntities.FormAssignees.Select(i => _formAssigneeConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormSubscribers = unsyncedRealmEntities.FormSubscribers.Select(i => _formSubscriberConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormParticipants = unsyncedRealmEntities.FormUserParticipants.Select(i => _formUserParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                FormTeamParticipants = unsyncedRealmEntities.FormTeamParticipants.Select(i => _formTeamParticipantConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                Resources = unsyncedRealmEntities.Resources.Select(i => _resourceConverter.ConvertDataToDTO(projectContext, i)).ToList(),
                LinkedDocuments = unsyncedRealmEntities.LinkedDocuments.Select(i => _linkedDocumentConverter.ConvertDataToDTO(projectContext, i))
                                        .Concat(unsyncedRealmEntities.NewDocumentRevisions.Select(d => _documentConverter.ConvertDataToDTO(projectContext, d)))
                                        .ToList()
            };
        }

        /// <summary>
        /// Adapts a resource description to the upload contract; callers set ResourceType, Stream
        /// and Length after construction, and the linked-document path also replaces Id.
        /// </summary>
        private class ResourceDescriptionAdapter : IUploadableResource
        {
            public ResourceDescriptionAdapter(IResourceDescription resourceDescription)
            {
                // The Id defaults to the file name of ResourceId without directory or extension;
                // for example "files/abc.jpg" becomes "abc".
                Id = Path.GetFileNameWithoutExtension(resourceDescription.ResourceId);
                // An unknown format type falls back to the generic binary MIME type
                // "application/octet-stream".
                MimeType = FileFormatTypeConverter.ToMimeType(resourceDescription.ResourceFormatType, "application/octet-stream");
                // Starts empty so callers can add entries; the property has no setter, but the
                // dictionary itself stays writable.
                MetaData = new Dictionary<string, object>();
            }

            /// <summary>
            /// Settable so the linked-document path can replace the file-name Id with the
            /// resource's own Id.
            /// </summary>
            public string Id { get; set; }
            public TalreRen.RDrive.Synchronization.Contract.ResourceType ResourceType { get; set; }
            public string MimeType { get; }
            public Lazy<Stream> Stream { get; set; }
            public ulong Length { get; set; }
            /// <summary>
            /// Computed from the current ResourceType, so it reflects whatever type the caller set.
            /// Field-history images give false, while linked-document entries, typed
            /// DocumentThumbnailImage, give true.
            /// </summary>
            public bool OverrideIfExist => ResourceType == TalreRen.RDrive.Synchronization.Contract.ResourceType.DocumentResource || ResourceType == TalreRen.RDrive.Synchronization.Contract.ResourceType.DocumentThumbnailImage;
            /// <summary>
            /// Entries added here travel with the upload, such as linkedDocumentId and the keys
            /// parsed from a resource's Meta JSON.
            /// </summary>
            public IDictionary<string, object> MetaData { get; }
        }
    }
}
