/*
 * Builds DocumentFromRepository entities from RealmDocument records, supplying the Create step of
 * the shared document conversion, which also links the creating user and team.
 */
using System;
using System.IO;
using Business.Contract.Model.Document;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Document;
using Common.Contract;
using Common.EnumConverter;
using Data.RealmDatabase.Model.Document;
using EntitySynchronizer.Contract.Synchronizer;

namespace Business.Model.EntityConverter.Document
{
    internal class RealmDocumentFromRepositoryManagedEntityConverter : BaseRealmDocumentManagedEntityConverter<IDocumentFromRepository, DocumentFromRepository>
    {
        public RealmDocumentFromRepositoryManagedEntityConverter(IEntitySynchronizer<IDocumentFromRepository> documentEntitySynchronizer, IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter, IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(documentEntitySynchronizer, userEntityConverter, teamEntityConverter)
        {
        }

        protected override DocumentFromRepository Create(RealmDocument data)
        {
            // LastModifiedDate prefers the resource's synced date, then its created date, then the
            // record's created date. DisplayName loses trailing slashes first, so "a/b/c/" yields
            // Name "c" and Path from the directory part of "a/b/c". A missing resource gives
            // FileSize 0, and the long size is cast to int. Folders get the Folder format without
            // touching the resource; other records read DocumentResource.MimeType directly, so
            // they need a resource.
            return new DocumentFromRepository(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                SyncedDate = data.SyncedDate,
                LastModifiedDate = data.DocumentResource?.SyncedDate ?? data.DocumentResource?.CreatedDate ?? data.CreatedDate,
                Name = Path.GetFileName(data.DisplayName?.TrimEnd('/') ?? String.Empty),
                Path = Path.GetDirectoryName(data.DisplayName?.TrimEnd('/') ?? string.Empty),
                FileSize = (int)(data.DocumentResource?.FileSize ?? 0L),
                FileFormat = data.IsFolder ? FileFormatType.Folder : FileFormatTypeConverter.FromMimeType(data.DocumentResource.MimeType),
                IsFolder = data.IsFolder,
                IsHidden = data.IsHidden
            };
        }
    }
}
