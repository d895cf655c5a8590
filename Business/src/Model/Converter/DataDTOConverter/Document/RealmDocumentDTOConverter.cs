/*
 * Maps a stored Realm document record onto the SyncDocumentDTO used by sync. Identity, ownership,
 * path and folder fields are copied one to one, and both dates pass through an injected converter.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Document;

namespace Business.Model.Converter.DataDTOConverter.Document
{
    internal class RealmDocumentDTOConverter : IDataDTOConverter<RealmDocument, SyncDocumentDTO>
    {
        /// <summary>
        /// One date mapping is shared by CreatedDate and SyncedDate, so whoever injects this
        /// function decides how a missing DateTimeOffset becomes a DateTime.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmDocumentDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncDocumentDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmDocument? document)
        {
            document.AssertNotNull(nameof(document));

            // Each call builds a fresh DTO, so later assignments to it never write back into the
            // Realm object.
            var documentDto = new SyncDocumentDTO
            {
                Id = document.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(document.CreatedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(document.SyncedDate),
                CreatedByUserId = document.CreatedByUserId,
                CreatedByTeamId = document.CreatedByTeamId,
                DisplayName = document.DisplayName,
                DocumentResourceId = document.DocumentResourceId,
                FullPath = document.FullPath,
                IsFolder = document.IsFolder,
                IsHidden = document.IsHidden,
                ParentFolderId = document.ParentFolderId
            };

            return documentDto;
        }
    }
}
