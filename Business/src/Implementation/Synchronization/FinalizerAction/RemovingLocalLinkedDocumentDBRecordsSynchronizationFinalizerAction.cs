/*
 * Moves each unsynced local linked document held by the synchronization context into a persisted
 * document record and then permanently removes the local record. The whole loop runs in one
 * callback on the context's realm thread. A single conversion context serves every document's
 * conversion and is disposed once the loop ends.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Contract.Model.Document;
    using Business.Implementation.Synchronization.Context;
    using Business.Model.EntityConverter;
    using Common.Contract;
    using Common.Contract.Converter;
    using Common.Contract.Logger;
    using Common.Extension;
    using global::Data.RealmDatabase.Remover;
    using global::Data.RealmDatabase.Model.Document;
    using Realms;
    using System;
    using System.Threading.Tasks;

    class RemovingLocalLinkedDocumentDBRecordsSynchronizationFinalizerAction : BaseFinalizerAction
    {
        private readonly IEntityConverter<RealmLocalLinkedDocument, ILinkedDocument> _localLinkedDocumentConverter;
        private readonly IEnumConverter<FileFormatType> _fileFormatTypeConverter;
        private readonly IRealmObjectRemover<RealmLocalLinkedDocument> _documentRemover;

        public RemovingLocalLinkedDocumentDBRecordsSynchronizationFinalizerAction(
            ILogger logger,
            IEntityConverter<RealmLocalLinkedDocument, ILinkedDocument> localLinkedDocumentConverter,
            IEnumConverter<FileFormatType> fileFormatTypeConverter,
            IRealmObjectRemover<RealmLocalLinkedDocument> documentRemover)
            : base(logger)
        {
            localLinkedDocumentConverter.AssertNotNull(nameof(localLinkedDocumentConverter));
            fileFormatTypeConverter.AssertNotNull(nameof(fileFormatTypeConverter));
            documentRemover.AssertNotNull(nameof(documentRemover));

            _localLinkedDocumentConverter = localLinkedDocumentConverter;
            _fileFormatTypeConverter = fileFormatTypeConverter;
            _documentRemover = documentRemover;
        }

        public override async Task ExecuteInternalAsync(IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            // These values are discarded. They are evaluated on the calling thread before the
            // realm work starts, so any error raised while obtaining them surfaces here rather
            // than inside the realm callback.
            _ = realmSynchronizationContext.User;
            _ = realmSynchronizationContext.Project;
            _ = realmSynchronizationContext.GetProjectContext();

            await realmSynchronizationContext.ExecuteInRealmThreadAsync(realm =>
            {
                UnsyncedRealmEntities unsyncedRealmEntities = realmSynchronizationContext.UnsyncedRealmEntities;

                using (ConversionContext conversionContext = ConversionContext.CreateNew())
                {
                    foreach (RealmLocalLinkedDocument localLinkedDocument in unsyncedRealmEntities.LinkedDocuments)
                    {
                        // The converted entity is used only for its file format, which is turned
                        // into the string stored on the persisted record.
                        ILinkedDocument document = _localLinkedDocumentConverter.Convert(localLinkedDocument, conversionContext).Entity;

                        // The persisted record reuses the local document's Id. DownloadedDate
                        // falls back to CreatedDate when SyncedDate is null. With update true, an
                        // existing record with the same primary key is overwritten instead of
                        // duplicated.
                        realm.Add(new RealmPersistedDocument
                        {
                            Id = localLinkedDocument.Id,
                            DownloadedDate = localLinkedDocument.SyncedDate ?? localLinkedDocument.CreatedDate,
                            SyncedDate = localLinkedDocument.SyncedDate,
                            FileFormatType = _fileFormatTypeConverter.ToString(document.FileFormat)
                        }, true);
                        // The local record is removed only after its replacement has been added,
                        // within the same realm callback.
                        _documentRemover.Remove(realm, localLinkedDocument, RemovalType.Permanent);
                    }
                }
            }, true);
        }
    }
}
