/*
 * Maps a locally linked document from Realm onto the same SyncDocumentDTO used for ordinary
 * documents. Identity, ownership and resource fields are copied, the three dates go through the
 * injected function, and the folder fields are filled with constants.
 */
using System;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Document;

namespace Business.Model.Converter.DataDTOConverter.Document
{
    internal class RealmLocalLinkedDocumentDTOConverter : IDataDTOConverter<RealmLocalLinkedDocument, SyncDocumentDTO>
    {
        /// <summary>
        /// Applied to CreatedDate, ReceivedDate and SyncedDate, so its handling of null dates
        /// decides what the DTO carries for missing values.
        /// </summary>
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmLocalLinkedDocumentDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncDocumentDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmLocalLinkedDocument? linkedDocument)
        {
            linkedDocument.AssertNotNull(nameof(linkedDocument));

            // A linked document always goes out as a hidden non-folder entry with no path and no
            // parent folder, whatever the Realm record holds.
            var linkedDocumentDto = new SyncDocumentDTO
            {
                Id = linkedDocument.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(linkedDocument.CreatedDate),
                ReceivedDate = _dateTimeOffsetConverter.Invoke(linkedDocument.ReceivedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(linkedDocument.SyncedDate),
                CreatedByUserId = linkedDocument.CreatedByUserId,
                CreatedByTeamId = linkedDocument.CreatedByTeamId,
                DisplayName = linkedDocument.DisplayName,
                DocumentResourceId = linkedDocument.DocumentResourceId,
                FullPath = null,
                IsFolder = false,
                IsHidden = true,
                ParentFolderId = null
            };

            return linkedDocumentDto;
        }
    }
}
