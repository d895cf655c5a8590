/*
 * Converts a synced document or folder DTO into a RealmDocument. The creating user and team are
 * resolved through caller-supplied lookups, and so is the backing resource, but only for
 * non-folder documents.
 */
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using System;

namespace Business.Extension
{
    internal static class DocumentExtensions
    {
        public static RealmDocument ToDB(this SyncDocumentDTO documentDTO, Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmResource> resourceResolver)
        {
            documentDTO.AssertNotNull(nameof(documentDTO));

            // userResolver and teamResolver are called directly, so they must be non-null. An
            // empty DocumentResourceId is stored as null. resourceResolver runs only for a
            // non-folder with a non-empty resource id. For example, IsFolder false with id "r1"
            // resolves "r1", while a folder carrying "r1" keeps the id but gets a null
            // DocumentResource.
            return new RealmDocument()
            {
                Id = documentDTO.Id,
                ParentFolderId = documentDTO.ParentFolderId,
                CreatedDate = new DateTimeOffset(documentDTO.CreatedDate),
                ReceivedDate = new DateTimeOffset(documentDTO.ReceivedDate),
                SyncedDate = new DateTimeOffset(documentDTO.SyncedDate),
                DisplayName = documentDTO.DisplayName,
                FullPath = documentDTO.FullPath,
                CreatedByUserId = documentDTO.CreatedByUserId,
                CreatedByUser = userResolver(documentDTO.CreatedByUserId),
                CreatedByTeamId = documentDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver(documentDTO.CreatedByTeamId),
                IsFolder = documentDTO.IsFolder,
                IsHidden = documentDTO.IsHidden,
                DocumentResourceId = string.IsNullOrEmpty(documentDTO.DocumentResourceId) ? null : documentDTO.DocumentResourceId,
                DocumentResource = documentDTO.IsFolder || string.IsNullOrEmpty(documentDTO.DocumentResourceId) ? null : resourceResolver(documentDTO.DocumentResourceId)
            };
        }
    }
}
