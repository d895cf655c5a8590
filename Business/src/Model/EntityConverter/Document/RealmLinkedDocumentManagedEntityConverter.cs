/*
 * Builds LinkedDocument entities from RealmDocument records as the Create step of the shared
 * document conversion, always marking them as synchronized.
 */
using System;
using Business.Contract.Model.Document;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Document;
using Common.EnumConverter;
using Data.RealmDatabase.Model.Document;
using EntitySynchronizer.Contract.Synchronizer;

namespace Business.Model.EntityConverter.Document
{
    /// <summary>
    /// Shares the base class flow: the creating user and team are linked and resolved before the
    /// entity is synchronized.
    /// </summary>
    internal class RealmLinkedDocumentManagedEntityConverter : BaseRealmDocumentManagedEntityConverter<ILinkedDocument, LinkedDocument>
    {
        public RealmLinkedDocumentManagedEntityConverter(IEntitySynchronizer<ILinkedDocument> documentEntitySynchronizer, IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter, IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(documentEntitySynchronizer, userEntityConverter, teamEntityConverter)
        {
        }

        /// <summary>
        /// LastModifiedDate uses the resource's received date and falls back to its created date, or to the record's created date without a resource.
        /// </summary>
        protected override LinkedDocument Create(RealmDocument data)
        {
            // Only the file name of DisplayName is kept, after trailing slashes are trimmed, so
            // "docs/plan/" becomes Name "plan"; Path, IsFolder and IsHidden are not assigned here.
            // Folders get the Folder format, other records read DocumentResource.MimeType directly
            // and need a resource, and a missing resource gives FileSize 0.
            return new LinkedDocument(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                SyncedDate = data.SyncedDate,
                LastModifiedDate = data.DocumentResource?.ReceivedDate ?? data.DocumentResource?.CreatedDate ?? data.CreatedDate,
                Name = System.IO.Path.GetFileName(data.DisplayName?.TrimEnd('/') ?? String.Empty),
                FileSize = (int)(data.DocumentResource?.FileSize ?? 0L),
                FileFormat = data.IsFolder ? Common.Contract.FileFormatType.Folder : FileFormatTypeConverter.FromMimeType(data.DocumentResource.MimeType),
                IsSynchronized = true,
            };
        }
    }
}
