/*
 * Tracks which documents of the current project are stored on the device and reads or writes their
 * files. A document is stored either with a RealmPersistedDocument record, written when its stream
 * is opened for writing, or without a record, when the synchronised RealmDocument's file is
 * already held in the resources. Lookups check the record first and fall back to the held file.
 * Every operation reads ProjectContext once and uses that context's realm service and resource
 * service. Realm work runs through ExecuteInRealmThread, and only plain values or finished
 * DocumentInfo objects come back out of it.
 */
using Business.Context.Project;
using Business.Contract.Model.Document;
using Business.Contract.Service.Resource;
using Business.Resource;
using Common.Contract;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Manager.Document
{
    /// <summary>
    /// Keeps one RealmPersistedDocument record a stored document in the project realm; the file
    /// itself lives in the project context's resources.
    /// </summary>
    internal abstract class BaseDocumentPersister : IDocumentPersister
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Maps a business document to the description of its file. It is used to write, delete and
        /// find held files, so it must give the same description as the realm identifier gives for
        /// that document's record, or a written file would be read from a different place.
        /// </summary>
        private readonly IEntityResourceIdentifier _entityResourceIdentifier;
        /// <summary>
        /// Maps a stored record, either a persisted-document record or a synchronised document, to
        /// its file's resource description.
        /// </summary>
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;
        /// <summary>
        /// Turns FileFormatType into the string kept in the record, and the stored string back into
        /// the enum.
        /// </summary>
        private readonly IEnumConverter<FileFormatType> _fileFormatTypeConverter;

        protected BaseDocumentPersister(ILogger logger, IEntityResourceIdentifier entityResourceIdentifier, IRealmEntityResourceIdentifier realmEntityResourceIdentifier, IEnumConverter<FileFormatType> fileFormatTypeConverter)
        {
            logger.AssertNotNull(nameof(logger));
            entityResourceIdentifier.AssertNotNull(nameof(entityResourceIdentifier));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));
            fileFormatTypeConverter.AssertNotNull(nameof(fileFormatTypeConverter));

            _logger = logger;
            _entityResourceIdentifier = entityResourceIdentifier;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
            _fileFormatTypeConverter = fileFormatTypeConverter;
        }

        /// <summary>
        /// Each public method reads this once into a local, so one call works against a single
        /// project context throughout.
        /// </summary>
        protected abstract IProjectContext ProjectContext { get; }

        /// <summary>
        /// True for recorded documents and for documents whose file is held without a record; false
        /// only when neither is the case.
        /// </summary>
        public bool IsPersisted(IDocument document) => GetPersistedDocumentInfo(document) != null;

        /// <summary>
        /// A document the project's synchronisation brought (offline mode) is stored under its id
        /// too, with no record: its info is the document's own.
        /// </summary>
        public IDocumentInfo GetPersistedDocumentInfo(IDocument document)
        {
            // The description is computed before entering the realm thread, because the fallback
            // after ?? needs it.
            var projectContext = ProjectContext;
            var resourceDescription = _entityResourceIdentifier.GetResourceDescription(document, projectContext.User, projectContext.Project);
            // The conversion happens inside the lambda, so no Realm object leaves the realm
            // thread. With no record, the held-file fallback uses the document's own FileFormat
            // and gives null when that file is not held either.
            return projectContext.ProjectRealmService.ExecuteInRealmThread(realm =>
            {
                // Finds by the document's id, which is the id GetDocumentWritableStream gives the
                // record.
                var persistedDocument = realm.Find<RealmPersistedDocument>(document.Id);
                return persistedDocument == null ? null : ToDocumentInfo(projectContext, persistedDocument);
            }) ?? ToHeldDocumentInfo(projectContext, document.Id, document.SyncedDate, document.FileFormat, resourceDescription);
        }

        /// <summary>
        /// The recorded documents, then those the project's synchronisation brought (held under
        /// their id, with no record), with their own info.
        /// </summary>
        public IEnumerable<IDocumentInfo> GetAllPersistedDocumentInfos()
        {
            var projectContext = ProjectContext;
            // Both queries are turned into lists inside the realm thread. Recorded entries become
            // DocumentInfo there, and for unrecorded synchronised documents only the id, synced
            // date and description are carried out. Folders and documents that already have a
            // record are left out of the second list.
            var (recorded, unrecorded) = projectContext.ProjectRealmService.ExecuteInRealmThread(realm => (
                realm.All<RealmPersistedDocument>().ToList().Select(d => ToDocumentInfo(projectContext, d)).ToList(),
                realm.All<RealmDocument>().ToList()
                    .Where(d => !d.IsFolder && realm.Find<RealmPersistedDocument>(d.Id) == null)
                    .Select(d => (d.Id, d.SyncedDate, Description: _realmEntityResourceIdentifier.GetResourceDescription(d, projectContext.User, projectContext.Project)))
                    .ToList()));
            // Recorded entries come first, then held ones, and a held entry whose file is missing
            // turns into null and is dropped. Example: three synchronised non-folder documents,
            // one recorded and two not, of which one has its file, give two entries.
            return recorded
                .Concat(unrecorded.Select(d => ToHeldDocumentInfo(projectContext, d.Id, d.SyncedDate, d.Description.ResourceFormatType, d.Description)).Where(i => i != null))
                .ToList();
        }

        /// <summary>
        /// Records the document as stored (replacing an earlier record), then opens its resource
        /// for writing.
        /// </summary>
        public Stream GetDocumentWritableStream(IDocument document)
        {
            var projectContext = ProjectContext;
            // Add with update set to true replaces an existing record with the same Id.
            // Downloading again therefore resets DownloadedDate to now and refreshes SyncedDate
            // and the stored format.
            projectContext.ProjectRealmService.ExecuteInRealmThread(realm => realm.Write(() => realm.Add(new RealmPersistedDocument
            {
                Id = document.Id,
                DownloadedDate = DateTimeOffset.Now,
                SyncedDate = document.SyncedDate,
                FileFormatType = _fileFormatTypeConverter.ToString(document.FileFormat)
            }, true)));
            var resourceDescription = _entityResourceIdentifier.GetResourceDescription(document, projectContext.User, projectContext.Project);
            // Blocks the caller until the resource stream is open for writing. The caller owns and
            // disposes the returned stream.
            return projectContext.ResourceService.GetResourceStreamAsync(resourceDescription, AccessMode.Write).GetAwaiter().GetResult();
        }

        public async Task<bool> DeletePersistedDocument(IDocument document)
        {
            var projectContext = ProjectContext;
            var resourceDescription = _entityResourceIdentifier.GetResourceDescription(document, projectContext.User, projectContext.Project);
            // The file is deleted before the record. ConfigureAwait(false) lets the rest continue
            // off the caller's context, and the realm step is sent to the realm thread anyway.
            var deleted = await projectContext.ResourceService.DeleteResourceAsync(resourceDescription).ConfigureAwait(false);
            _logger.Debug($"Persisted document {document.Id} deleted: {deleted}");
            await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm => realm.Write(() =>
            {
                // A missing record is skipped, so a held-only or already deleted document passes
                // through this step without error.
                var persistedDocument = realm.Find<RealmPersistedDocument>(document.Id);
                if (persistedDocument != null)
                    realm.Remove(persistedDocument);
            })).ConfigureAwait(false);
            // The result comes from Exists, not from deleted: a resource that was already gone
            // gives true, and one still present gives false.
            return !projectContext.ResourceService.Exists(resourceDescription);
        }

        private IDocumentInfo ToDocumentInfo(IProjectContext projectContext, RealmPersistedDocument persistedDocument)
        {
            var resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(persistedDocument, projectContext.User, projectContext.Project);
            // Values are copied out of the record now. The stream delegate opens the resource
            // afresh on each call and blocks until it is open.
            return new DocumentInfo(
                persistedDocument.Id,
                persistedDocument.SyncedDate,
                persistedDocument.DownloadedDate,
                _fileFormatTypeConverter.FromString(persistedDocument.FileFormatType),
                () => projectContext.ResourceService.GetResourceStreamAsync(resourceDescription).GetAwaiter().GetResult());
        }

        /// <summary>
        /// A document held under its id with no record: its info is the document's own, or null where its file is not
        /// held.
        /// </summary>
        private static IDocumentInfo ToHeldDocumentInfo(IProjectContext projectContext, string documentId, DateTimeOffset? syncedDate, FileFormatType fileFormatType, IResourceDescription resourceDescription) =>
            projectContext.ResourceService.Exists(resourceDescription)
                ? new DocumentInfo(documentId, syncedDate, syncedDate ?? default, fileFormatType,
                    () => projectContext.ResourceService.GetResourceStreamAsync(resourceDescription).GetAwaiter().GetResult())
                : null;

        /// <summary>
        /// An immutable holder; its stream delegate is the only part that does work later.
        /// </summary>
        private class DocumentInfo : IDocumentInfo
        {
            public DocumentInfo(string documentId, DateTimeOffset? documentSyncedDate, DateTimeOffset documentDownloadedDate, FileFormatType fileFormatType, Func<Stream> documentStream)
            {
                DocumentId = documentId;
                DocumentSyncedDate = documentSyncedDate;
                DocumentDownloadedDate = documentDownloadedDate;
                FileFormatType = fileFormatType;
                DocumentStream = documentStream;
            }

            public string DocumentId { get; }
            public DateTimeOffset? DocumentSyncedDate { get; }
            public DateTimeOffset DocumentDownloadedDate { get; }
            public FileFormatType FileFormatType { get; }
            public Func<Stream> DocumentStream { get; }
        }
    }
}
