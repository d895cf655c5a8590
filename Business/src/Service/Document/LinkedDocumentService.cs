/*
 * Finds, lists and stores the documents attached to one link field of an item. It draws on two
 * Realm stores: synced documents and local linked documents. Synced documents are hidden,
 * non-folder entries whose path contains the item id and field template id. Local linked documents
 * are matched on linked item type, item id and field template id. Every Realm access goes through
 * the project context's ExecuteInRealmThreadAsync, and each record is turned into an
 * ILinkedDocument by an entity converter whose result is then resolved. Adding a document finds an
 * existing match by name, picks the resource to write to, copies the incoming stream into it, and
 * only then runs a deferred Realm update that marks the records for sync and returns the converted
 * document.
 */
using Business.Contract.Service.Document;
using System;
using BusinessContracts = Business.Contract;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Annotations = System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Model.EntityConverter;
using Business.Resource;
using Business.Extension.Context;
using Common.Contract.Converter;
using Common.Extension;
using Common.EnumConverter;
using Newtonsoft.Json;
using Realms;
using Business.Contract.Service.Resource;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Business.Manager.Document;
using BusinessModels = Business.Contract.Model;
using BusinessProjectContracts = Business.Contract.Model.Project;
using System.Linq.Expressions;

namespace Business.Service.Document
{
    /// <summary>
    /// Holds no state beyond its injected collaborators, and every public method asks the business
    /// context manager for the current project context again.
    /// </summary>
    internal class LinkedDocumentService : ILinkedDocumentService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Builds a document persister for a project context; it is used only when a matching
        /// synced document is overwritten.
        /// </summary>
        private readonly Func<IProjectContext, IDocumentPersister> _documentPersisterProvider;

        private readonly IEnumConverter<ItemType> _itemTypeEnumConverter;
        private readonly IEnumConverter<ResourceType> _resourceTypeEnumConverter;

        /// <summary>
        /// Convert results expose both ResolveAsync and Entity: most paths resolve them, while the
        /// synced-update path reads Entity directly.
        /// </summary>
        private readonly IEntityConverter<RealmDocument, BusinessContracts.Model.Document.ILinkedDocument> _documentEntityConverter;
        private readonly IEntityConverter<RealmLocalLinkedDocument, BusinessContracts.Model.Document.ILinkedDocument> _localLinkedDocumentEntityConverter;
        /// <summary>
        /// Turns a Realm entity, together with the current user and project, into the resource
        /// description that decides where the file bytes are read or written.
        /// </summary>
        private readonly IRealmEntityResourceIdentifier _entityResourceIdentifier;
        private readonly IEntityIdGenerator<BusinessContracts.Model.Document.ILinkedDocument> _documentIdGenerator;
        private readonly IEntityIdGenerator<BusinessContracts.Model.Resource.IResource> _resourceIdGenerator;

        public LinkedDocumentService(
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            Func<IProjectContext, IDocumentPersister> documentPersisterProvider,
            IEnumConverter<ItemType> itemTypeEnumConverter,
            IEnumConverter<ResourceType> resourceTypeEnumConverter,
            IEntityConverter<RealmDocument, BusinessContracts.Model.Document.ILinkedDocument> documentEntityConverter,
            IEntityConverter<RealmLocalLinkedDocument, BusinessContracts.Model.Document.ILinkedDocument> localLinkedDocumentEntityConverter,
            IRealmEntityResourceIdentifier entityResourceIdentifier,
            IEntityIdGenerator<BusinessContracts.Model.Document.ILinkedDocument> documentIdGenerator,
            IEntityIdGenerator<BusinessContracts.Model.Resource.IResource> resourceIdGenerator)
        {
            // Every dependency is checked before any field is assigned, so a missing registration
            // fails at construction rather than on first use.
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(businessContextManager, nameof(businessContextManager));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(projectContextProvider, nameof(projectContextProvider));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(documentPersisterProvider, nameof(documentPersisterProvider));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(itemTypeEnumConverter, nameof(itemTypeEnumConverter));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(resourceTypeEnumConverter, nameof(resourceTypeEnumConverter));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(localLinkedDocumentEntityConverter, nameof(localLinkedDocumentEntityConverter));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(documentEntityConverter, nameof(documentEntityConverter));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(entityResourceIdentifier, nameof(entityResourceIdentifier));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(documentIdGenerator, nameof(documentIdGenerator));
            Common.Extension.ArgumentHelperExtensions.AssertNotNull(resourceIdGenerator, nameof(resourceIdGenerator));

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _documentPersisterProvider = documentPersisterProvider;

            _itemTypeEnumConverter = itemTypeEnumConverter;
            _resourceTypeEnumConverter = resourceTypeEnumConverter;

            _documentEntityConverter = documentEntityConverter;
            _localLinkedDocumentEntityConverter = localLinkedDocumentEntityConverter;
            _entityResourceIdentifier = entityResourceIdentifier;
            _documentIdGenerator = documentIdGenerator;
            _resourceIdGenerator = resourceIdGenerator;
        }

        /// <summary>
        /// Local linked documents are looked up first, so an id present in both stores yields the
        /// local one; otherwise the synced document with that id is converted.
        /// </summary>
        public Task<BusinessContracts.Model.Document.ILinkedDocument> GetDocumentFromIdAsync(string id)
        {
            return _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    RealmLocalLinkedDocument localDocument = realm.Find<RealmLocalLinkedDocument>(id);
                    if (localDocument != null)
                    {
                        // Each conversion gets its own ConversionContext, which is disposed as
                        // soon as the converter returns on the Realm thread.
                        using (ConversionContext context = ConversionContext.CreateNew())
                            return _localLinkedDocumentEntityConverter.Convert(localDocument, context);
                    }

                    RealmDocument document = realm.Find<RealmDocument>(id);
                    using (ConversionContext context = ConversionContext.CreateNew())
                        return _documentEntityConverter.Convert(document, context);
                })
                .ContinueWith(t =>
                {
                    // Resolution blocks inside the continuation instead of being awaited, so the
                    // returned task completes only once the document is fully resolved.
                    if (t.IsCompleted)
                        return t.Result.ResolveAsync().GetAwaiter().GetResult();
                    throw t.Exception;
                });
        }

        /// <summary>
        /// Unlike the single-id lookup, this one tries synced documents before local ones. Ids
        /// found in neither store are dropped, so the result can be shorter than the input. Found
        /// ids keep their input order, and a repeated id yields a repeated entry.
        /// </summary>
        public Task<IReadOnlyList<BusinessContracts.Model.Document.ILinkedDocument>> GetDocumentsFromIdsAsync(IEnumerable<string> ids)
        {
            return _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    IReadOnlyList<IRealmObject> items = ids
                        .Select(id => (IRealmObject)realm.Find<RealmDocument>(id) ?? realm.Find<RealmLocalLinkedDocument>(id))
                        .Where(d => d != null)
                        .ToList();
                    
                    // One ConversionContext is shared by all items in the batch and disposed after
                    // the list is materialised.
                    using (ConversionContext conversionContext = ConversionContext.CreateNew())
                        return items.Select(d =>
                            {
                                if (d is RealmDocument document)
                                    return _documentEntityConverter.Convert(document, conversionContext);
                                if (d is RealmLocalLinkedDocument localLinkedDocument)
                                    return _localLinkedDocumentEntityConverter.Convert(localLinkedDocument, conversionContext);
                                // Anything that is neither kind becomes null here and is filtered
                                // out in the continuation before resolution.
                                return null;
                            })
                            .ToList();
                })
                .ContinueWith<IReadOnlyList<BusinessContracts.Model.Document.ILinkedDocument>>(t =>
                {
                    // All conversions are resolved concurrently through Task.WhenAll, then awaited
                    // synchronously and cast back to the contract type.
                    if (t.IsCompleted)
                        return Task.WhenAll(t.Result
                                .Where(x => x != null)
                                .Select(r => r.ResolveAsync()))
                            .GetAwaiter()
                            .GetResult()
                            .Cast<BusinessContracts.Model.Document.ILinkedDocument>()
                            .ToList();
                    throw t.Exception;
                });
        }

        /// <summary>
        /// Collects every document ever linked to the field, both synced and local, and reloads
        /// them through GetDocumentsFromIdsAsync. Only plain ids leave the Realm thread.
        /// </summary>
        public async Task<IReadOnlyList<BusinessContracts.Model.Document.ILinkedDocument>> GetAllEverLinkedDocumentsAsync(LinkFieldInfo linkFieldInfo)
        {
            IReadOnlyList<string> documentIds = await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    // Uses the path-based filter, so it returns only hidden, non-folder synced
                    // documents under the item and field template path.
                    List<RealmDocument> allLinkedRealDocuments = realm.All<RealmDocument>()
                        .Where(RealmDocumentWhereClause(linkFieldInfo))
                        .ToList();
                    
                    List<RealmLocalLinkedDocument> allRealLocalLinkedDocuments = realm.All<RealmLocalLinkedDocument>()
                        .Where(RealmLocalLinkedDocumentWhereClause(linkFieldInfo))
                        .ToList();

                    return allLinkedRealDocuments.Select(d => d.Id)
                        .Concat(allRealLocalLinkedDocuments.Select(d => d.Id))
                        .ToList();
                });

            return await GetDocumentsFromIdsAsync(documentIds);
        }

        /// <summary>
        /// Handles three cases: a matching local linked document, a matching synced document, or no
        /// match, in which case a new local linked document is created. The first match found is
        /// the one updated. User, project and team are read from the business context before
        /// entering the Realm thread.
        /// </summary>
        public async Task<BusinessContracts.Model.Document.ILinkedDocument> AddOrUpdateDocumentAsync(LinkFieldInfo linkFieldInfo, LinkedDocumentInfo documentInfo)
        {
            IProjectContext projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

            BusinessModels.User.IUser currentUser = _businessContextManager.CurrentUser;
            BusinessProjectContracts.IProject currentProject = _businessContextManager.CurrentProject;
            BusinessModels.Team.ITeam currentTeam = _businessContextManager.CurrentTeam;
            
            (RealmLocalLinkedDocument realmLocalLinkedDocument, RealmDocument realmDocument) = await projectContext.ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    // A local linked document matches only on an exact display name.
                    var localLinkedDocument = realm.All<RealmLocalLinkedDocument>()
                        .Where(RealmLocalLinkedDocumentWhereClause(linkFieldInfo))
                        .Where(d => d.DisplayName == documentInfo.Name)
                        .FirstOrDefault();
                    // A synced document matches when its display name equals the given name or
                    // ends with it as the file name after a folder path.
                    var realDocument = realm.All<RealmDocument>()
                        .Where(RealmDocumentWhereClause(linkFieldInfo))
                        .Where(d => d.DisplayName == documentInfo.Name || d.DisplayName.EndsWith("/" + documentInfo.Name))
                        .FirstOrDefault();
                    // If both a local and a synced document match, the local one takes precedence
                    // because of the branch order below.
                    return (localLinkedDocument, realDocument);
                });

            // The description chooses where the stream is written. The factory's Realm changes run
            // only after the copy succeeds, so a failed copy leaves the Realm records untouched.
            IExtendedResourceDescription resourceDescription;
            Func<Task<BusinessModels.Document.ILinkedDocument>> completionTaskFactory;

            if (realmLocalLinkedDocument != null)
            {
                resourceDescription = await projectContext.ProjectRealmService
                    .ExecuteInRealmThreadAsync(_ => _entityResourceIdentifier.GetResourceDescription(
                        realmLocalLinkedDocument,
                        currentUser, currentProject));

                // Re-uploading over a local linked document resets its created date and the
                // resource's created date to now, and flags both for sync again.
                completionTaskFactory = () => projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    realm.Write(() =>
                    {
                        DateTime now = DateTime.Now;
                        realmLocalLinkedDocument.CreatedDate = now;
                        realmLocalLinkedDocument.NeedSync = true;
                        // An unknown size is stored as -1; for example, FileSize null gives -1,
                        // while 2048 stays 2048.
                        realmLocalLinkedDocument.DocumentResource.FileSize = documentInfo.FileSize ?? -1;
                        realmLocalLinkedDocument.DocumentResource.CreatedDate = now;
                        realmLocalLinkedDocument.DocumentResource.NeedSync = true;
                    });

                    using (ConversionContext context = ConversionContext.CreateNew())
                        return _localLinkedDocumentEntityConverter
                            .Convert(realmLocalLinkedDocument, context)
                            .ResolveAsync()
                            .GetAwaiter()
                            .GetResult();
                });
            }
            else if (realmDocument != null)
            {
                (IExtendedResourceDescription resource, string resourceEntityId, BusinessModels.Document.ILinkedDocument document) = await projectContext.ProjectRealmService
                    .ExecuteInRealmThreadAsync(realm =>
                    {
                        IExtendedResourceDescription res = null;
                        // A description is taken from the existing resource only while it is still
                        // pending sync. If it has already synced, res stays null and a fresh
                        // resource record is created below.
                        if (realmDocument.DocumentResource.NeedSync)
                        {
                            res = _entityResourceIdentifier.GetResourceDescription(realmDocument, currentUser, currentProject);
                        }

                        using (ConversionContext context = ConversionContext.CreateNew())
                        {
                            BusinessModels.Document.ILinkedDocument doc = 
                                _documentEntityConverter.Convert(realmDocument, context).Entity;
                            return (res, realmDocument.Id, doc);
                        }
                    });

                if (resource == null)
                {
                    // The new resource points back to the synced document's id. Its MIME type
                    // comes from the file format, with application/octet-stream as the fallback,
                    // and SyncedDate is null so that it counts as not yet uploaded.
                    RealmResource newRealmResource = new RealmResource
                    {
                        Id = _resourceIdGenerator.NewId(),
                        CreatedDate = DateTimeOffset.Now,
                        ReferenceEntityId = resourceEntityId,
                        FileSize = documentInfo.FileSize ?? -1,
                        MimeType = FileFormatTypeConverter.ToMimeType(documentInfo.FileFormat, "application/octet-stream"),
                        NeedSync = true,
                        ResourceType = _resourceTypeEnumConverter.ToString(ResourceType.LinkedDocument),
                        Meta = ResourceMeta(linkFieldInfo, documentInfo),
                        SyncedDate = null
                    };

                    // The description is computed from the resource object before it is added to
                    // Realm, so the bytes can be written before the record exists.
                    resourceDescription = _entityResourceIdentifier.GetResourceDescription(newRealmResource, currentUser, currentProject);

                    completionTaskFactory = () => projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // Linking the resource to the document and adding it happen in one write
                        // transaction, so the document never references a resource that is missing
                        // from Realm.
                        realm.Write(() =>
                        {
                            realmDocument.DocumentResource = newRealmResource;
                            realmDocument.DocumentResourceId = newRealmResource.Id;

                            realm.Add(newRealmResource);
                        });

                        using (ConversionContext context = ConversionContext.CreateNew())
                            return _documentEntityConverter
                                .Convert(realmDocument, context)
                                .ResolveAsync()
                                .GetAwaiter()
                                .GetResult();
                    });
                }
                else
                {
                    // A still-pending resource is reused, and the new stream overwrites its
                    // content at the same description.
                    resourceDescription = resource;

                    completionTaskFactory = () => projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        realm.Write(() =>
                        {
                            DateTime now = DateTime.Now;
                            realmDocument.DocumentResource.CreatedDate = now;
                            realmDocument.DocumentResource.NeedSync = true;
                        });

                        using (ConversionContext context = ConversionContext.CreateNew())
                            return _documentEntityConverter
                                .Convert(realmDocument, context)
                                .ResolveAsync()
                                .GetAwaiter()
                                .GetResult();
                    });
                }

                // Any persisted copy of the synced document is deleted before the new content is
                // copied into its resource.
                IDocumentPersister documentPersister = _documentPersisterProvider(projectContext);
                
                if (documentPersister.IsPersisted(document))
                    await documentPersister.DeletePersistedDocument(document);
            }
            else
            {
                // The linked item type is stored through the same enum converter that
                // RealmLocalLinkedDocumentWhereClause uses, so later lookups find this record.
                RealmLocalLinkedDocument newRealmLocalLinkedDocument = new RealmLocalLinkedDocument
                {
                    Id = _documentIdGenerator.NewId(),
                    CreatedDate = DateTimeOffset.Now,
                    DisplayName = documentInfo.Name,
                    NeedSync = true,
                    LinkedItemType = _itemTypeEnumConverter.ToString(linkFieldInfo.ItemType),
                    LinkedItemId = linkFieldInfo.ItemId,
                    LinkedFieldTemplateId = linkFieldInfo.FieldTemplateId
                };
                
                // The resource's ReferenceEntityId is the new local document's generated id, so
                // the resource is tied to the document before either one is saved.
                RealmResource newRealmResource = new RealmResource
                {
                    Id = _resourceIdGenerator.NewId(),
                    CreatedDate = DateTimeOffset.Now,
                    FileSize = documentInfo.FileSize ?? -1,
                    MimeType = FileFormatTypeConverter.ToMimeType(documentInfo.FileFormat, "application/octet-stream"),
                    NeedSync = true,
                    ResourceType = _resourceTypeEnumConverter.ToString(ResourceType.LinkedDocument),
                    ReferenceEntityId = newRealmLocalLinkedDocument.Id,
                    Meta = ResourceMeta(linkFieldInfo, documentInfo),
                    SyncedDate = null
                };

                // The resource is attached before the description is computed, because the
                // description is taken from the document rather than from the resource.
                newRealmLocalLinkedDocument.DocumentResource = newRealmResource;
                newRealmLocalLinkedDocument.DocumentResourceId = newRealmResource.Id;

                // Like the synced branch, the description is derived from an object that has not
                // been added to Realm yet.
                resourceDescription = _entityResourceIdentifier.GetResourceDescription(
                    newRealmLocalLinkedDocument, currentUser, currentProject);

                completionTaskFactory = () => projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    // User and team are looked up inside the Realm thread. If either has no Realm
                    // record, Find returns null and the following Id reads throw before anything
                    // is written.
                    RealmUser userEntity = realm.Find<RealmUser>(currentUser.Id);
                    RealmTeam teamEntity = realm.Find<RealmTeam>(currentTeam.Id);

                    // These assignments happen outside the write transaction, which works only
                    // because the new document is not yet managed by Realm.
                    newRealmLocalLinkedDocument.CreatedByUser = userEntity;
                    newRealmLocalLinkedDocument.CreatedByUserId = userEntity.Id;
                    newRealmLocalLinkedDocument.CreatedByTeam = teamEntity;
                    newRealmLocalLinkedDocument.CreatedByTeamId = teamEntity.Id;

                    // The document and its resource are added in a single transaction.
                    realm.Write(() =>
                    {
                        realm.Add(newRealmLocalLinkedDocument);
                        realm.Add(newRealmResource);
                    });

                    using (ConversionContext context = ConversionContext.CreateNew())
                        return _localLinkedDocumentEntityConverter
                            .Convert(newRealmLocalLinkedDocument, context)
                            .ResolveAsync()
                            .GetAwaiter()
                            .GetResult();
                });
            }

            // The write stream is opened for the chosen description and the caller's
            // DocumentStream is disposed here once copied, so the caller must not reuse it. Only
            // after both are closed does the deferred Realm update run.
            using (Stream outputStream = await projectContext.ResourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write))
            using (documentInfo.DocumentStream)
                await documentInfo.DocumentStream.CopyToAsync(outputStream);
            
            return await completionTaskFactory();
        }

        /// <summary>
        /// Path.Combine uses the platform separator. For example, ItemId "123" and FieldTemplateId
        /// "abc" give "123/abc" on Unix and "123\abc" on Windows. Contains matches any substring,
        /// so "123/abc" also matches a FullPath holding "9123/abcd".
        /// </summary>
        private Expression<Func<RealmDocument, bool>> RealmDocumentWhereClause(LinkFieldInfo linkFieldInfo)
        {
            string pathNeedle = Path.Combine(linkFieldInfo.ItemId, linkFieldInfo.FieldTemplateId);
            return d => !d.IsFolder && d.IsHidden && d.FullPath.Contains(pathNeedle);
        }
        
        /// <summary>
        /// The item type is converted to its string outside the expression, so the query compares
        /// stored strings only.
        /// </summary>
        private Expression<Func<RealmLocalLinkedDocument, bool>> RealmLocalLinkedDocumentWhereClause(LinkFieldInfo linkFieldInfo)
        {
            string itemType = _itemTypeEnumConverter.ToString(linkFieldInfo.ItemType);
            return d => d.LinkedItemType == itemType && d.LinkedItemId == linkFieldInfo.ItemId && d.LinkedFieldTemplateId == linkFieldInfo.FieldTemplateId;
        }

        #region JSON

        /// <summary>
        /// Stores the link target and file name as JSON on the resource. For example, ItemId "i1",
        /// FieldTemplateId "f1" and Name "a.pdf" serialize with the keys linkedItemType,
        /// linkedItemId, linkedItemFieldTemplateId and fileName.
        /// </summary>
        private string ResourceMeta(LinkFieldInfo linkFieldInfo, LinkedDocumentInfo document)
        {
            return JsonConvert.SerializeObject(new LinkFieldInfoMetaJsonWrapper
            {
                LinkedItemType = _itemTypeEnumConverter.ToString(linkFieldInfo.ItemType),
                LinkedItemId = linkFieldInfo.ItemId,
                LinkedItemFieldTemplateId = linkFieldInfo.FieldTemplateId,
                FileName = document.Name
            });
        }
        
        /// <summary>
        /// Exists only as a serialization shape for ResourceMeta and is never read back in this
        /// class.
        /// </summary>
        [Annotations.SuppressMessage("ReSharper", "IdentifierTypo")]
        private class LinkFieldInfoMetaJsonWrapper
        {
            /// <summary>
            /// The JsonProperty names fix the camelCase keys in the stored metadata, independent of
            /// the C# property names.
            /// </summary>
            [JsonProperty("linkedItemType")]
            public string LinkedItemType { get; set; }
            
            [JsonProperty("linkedItemId")]
            public string LinkedItemId { get; set; }
            
            [JsonProperty("linkedItemFieldTemplateId")]
            public string LinkedItemFieldTemplateId { get; set; }
            
            /// <summary>
            /// Holds the name given by the caller, not the synced document's display name, which
            /// may include a folder path.
            /// </summary>
            [JsonProperty("fileName")]
            public string FileName { get; set; }
        }

        #endregion
    }
}
