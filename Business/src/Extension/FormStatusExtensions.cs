/*
 * Converts a synced form status into its Realm model. Title, sort order, colour, conditional
 * editing and the draft, initial, terminal and passed flags are copied, the owning form template
 * is resolved, and the two tag lists are copied item by item.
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
    internal static class FormStatusExtensions { 
       
        public static RealmFormStatus ToDB(this SyncFormStatusDTO formStatusDTO, 
            Func<string, RealmFormTemplate> formTemplateResolver)
        {
            formStatusDTO.AssertNotNull(nameof(formStatusDTO));
            
            // Only the form template is resolved; a null formTemplateResolver leaves FormTemplate
            // null while FormTemplateId is kept.
            var formStatus = new RealmFormStatus
            {
                 Id = formStatusDTO.Id,
                 Title = formStatusDTO.Title,
                 Sort = formStatusDTO.Sort,
                 
                 CreatedDate = formStatusDTO.CreatedDate,
                 ReceivedDate = formStatusDTO.ReceivedDate,
                 SyncedDate = formStatusDTO.SyncedDate,
                 
                 FormTemplateId = formStatusDTO.FormTemplateId,
                 IsDraft = formStatusDTO.IsDraft,
                 IsInitial = formStatusDTO.IsInitial,
                 IsTerminal = formStatusDTO.IsTerminal,
                 IsPassed = formStatusDTO.IsPassed,
                 
                 Color = formStatusDTO.Color,
                 ConditionalEditing = formStatusDTO.ConditionalEditing,
                
                 FormTemplate = formTemplateResolver?.Invoke(formStatusDTO.FormTemplateId),
                
            };
            // EditableFormFieldTags and Tags are both enumerated without null checks, so the DTO
            // must provide both lists, empty when there are no tags. Items are appended, in the
            // DTO's order, to the lists the new model exposes rather than assigned.
            foreach (var tag in formStatusDTO.EditableFormFieldTags)
            {
                formStatus.EditableFormFieldTags.Add(tag);
            }
            foreach (var tag in formStatusDTO.Tags)
            {
                formStatus.Tags.Add(tag);
            }
            return formStatus;
        }
    }
}
