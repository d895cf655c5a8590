/*
 * Maps a synced bundle-document link DTO to a RealmDocumentBundle. It keeps both raw ids and,
 * where resolvers are given, the resolved bundle and document objects.
 */
using Common.Extension;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Document;
using System;

namespace Business.Extension
{
    internal static class DocumentBundleExtensions
    {
        public static RealmDocumentBundle ToDB(this CoreWebApi.Sync.SyncBundleDocumentDTO documentBundle, Func<string, RealmBundle> bundleResolver, Func<string, RealmDocument> documentResolver)
        {
            documentBundle.AssertNotNull(nameof(documentBundle));

            // Either resolver may be null: the ?.Invoke call then leaves Bundle or Document null,
            // while BundleId and DocumentId are still stored from the DTO.
            return new RealmDocumentBundle()
            {
                Id = documentBundle.Id,
                BundleId = documentBundle.BundleId,
                DocumentId = documentBundle.DocumentId,
                CreatedDate = new DateTimeOffset(documentBundle.CreatedDate),
                ReceivedDate = new DateTimeOffset(documentBundle.ReceivedDate),
                SyncedDate = new DateTimeOffset(documentBundle.SyncedDate),
                Bundle = bundleResolver?.Invoke(documentBundle.BundleId),
                Document = documentResolver?.Invoke(documentBundle.DocumentId)
            };
        }
    }
}
