/*
 * Converts one synced form status change into a local database record, copying every raw id, date
 * and the note, and filling each link object by passing its id to an optional resolver. A null
 * resolver leaves only that link null, while the matching id is still stored, so the record can be
 * linked later by id. The result is created with NeedSync set to false.
 */
using System;
using Common.Extension;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;

namespace Business.Extension
{
    /// <summary>
    /// Holds only the extension method, so within this assembly it is called as dto.ToDB(...) on
    /// the synced record.
    /// </summary>
    internal static class FormStatusHistoryExtensions { 
       
        /// <summary>
        /// Maps one synced status change of a form. The status must already be stored for
        /// FormStatus to resolve; otherwise only FormStatusId is kept.
        /// </summary>
        public static RealmFormStatusHistory ToDB(this SyncFormStatusHistoryDTO formStatusHistoryDTO, 
            Func<string, RealmFormStatus> formStatusResolver,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmForm> formResolver)
        {
            // Guards the record before any resolver runs.
            formStatusHistoryDTO.AssertNotNull(nameof(formStatusHistoryDTO));
            
            // Each link resolver receives its id unchanged; for example, passing formResolver as
            // null stores FormId but leaves Form null, and the other links are still resolved.
            return new RealmFormStatusHistory
            {
                Id = formStatusHistoryDTO.Id,
                FormId = formStatusHistoryDTO.FormId,
                Form = formResolver?.Invoke(formStatusHistoryDTO.FormId),
                                
                CreatedDate = formStatusHistoryDTO.CreatedDate,
                ReceivedDate = formStatusHistoryDTO.ReceivedDate,
                SyncedDate = formStatusHistoryDTO.SyncedDate,
                
                CreatedByUserId = formStatusHistoryDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formStatusHistoryDTO.CreatedByUserId),
                CreatedByTeamId = formStatusHistoryDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formStatusHistoryDTO.CreatedByTeamId),
                
                FormStatusId = formStatusHistoryDTO.FormStatusId,
                FormStatus = formStatusResolver?.Invoke(formStatusHistoryDTO.FormStatusId),
                Note = formStatusHistoryDTO.Note,
                NeedSync = false
            };
        }
    }
}
