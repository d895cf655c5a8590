/*
 * Turns a Realm form assignee, which holds a form id, a team id and a set of user ids, into a
 * SyncFormAssigneeDTO, converting its two dates through the injected function.
 */
using System;
using System.Collections.Generic;
using Business.Context.Project;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;

namespace Business.Model.Converter.DataDTOConverter.Form
{
    internal class RealmFormAssigneeDTOConverter : IDataDTOConverter<RealmFormAssignee, SyncFormAssigneeDTO>
    {
        private readonly Func<DateTimeOffset?, DateTime> _dateTimeOffsetConverter;

        public RealmFormAssigneeDTOConverter(Func<DateTimeOffset?, DateTime> dateTimeOffsetConverter)
        {
            dateTimeOffsetConverter.AssertNotNull(nameof(dateTimeOffsetConverter));

            _dateTimeOffsetConverter = dateTimeOffsetConverter;
        }

        public SyncFormAssigneeDTO? ConvertDataToDTO(IProjectContext? projectContext, RealmFormAssignee? assignee)
        {
            assignee.AssertNotNull(nameof(assignee));

            // UserIds is copied into a new List, so the DTO holds a snapshot detached from the
            // Realm collection. A null UserIds would make the List constructor throw
            // ArgumentNullException.
            return new SyncFormAssigneeDTO
            {
                Id = assignee.Id,
                CreatedDate = _dateTimeOffsetConverter.Invoke(assignee.CreatedDate),
                SyncedDate = _dateTimeOffsetConverter.Invoke(assignee.SyncedDate),
                FormId = assignee.FormId,
                TeamId = assignee.TeamId,
                UserIds = new List<string>(assignee.UserIds),
                CreatedByUserId = assignee.CreatedByUserId,
                CreatedByTeamId = assignee.CreatedByTeamId
            };
        }
    }
}
