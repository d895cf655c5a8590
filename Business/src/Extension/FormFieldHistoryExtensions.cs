/*
 * Converts a synced form field history entry into its Realm model. It keeps the field value, meta
 * and version reference, and links the entry to its form, field template, creator and optional
 * image resource through lookup delegates.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormFieldHistoryExtensions {

        /// <summary>
        /// formResolver, formFieldTemplateResolver, userResolver and teamResolver may be null,
        /// which leaves their objects null. resourceResolver is invoked without a null check, so it
        /// must be supplied whenever the DTO carries a non-empty image resource id.
        /// </summary>
        public static RealmFormFieldHistory ToDB(this SyncFormFieldHistoryDTO formFieldHistoryDTO,
            Func<string, RealmForm> formResolver,
            Func<string, RealmFormFieldTemplate> formFieldTemplateResolver,
            Func<string, RealmUser> userResolver,
            Func<string, RealmTeam> teamResolver,
            Func<string, RealmResource> resourceResolver)
        {
            formFieldHistoryDTO.AssertNotNull(nameof(formFieldHistoryDTO));
            // FormFieldVersionReference is stored as VersionReference. An empty image id is
            // normalised to null, so both the id and the image are null and the resolver is not
            // called. For example, "" gives a null FieldHistoryImageResourceId, while "r1" stores
            // "r1" and resolves it.
            return new RealmFormFieldHistory
            {
                Id = formFieldHistoryDTO.Id,
                FormId = formFieldHistoryDTO.FormId,
                FormFieldTemplateId = formFieldHistoryDTO.FormFieldTemplateId,
                CreatedDate = formFieldHistoryDTO.CreatedDate,
                ReceivedDate = formFieldHistoryDTO.ReceivedDate,
                SyncedDate = formFieldHistoryDTO.SyncedDate,

                VersionReference = formFieldHistoryDTO.FormFieldVersionReference,
                Value = formFieldHistoryDTO.Value,
                Meta = formFieldHistoryDTO.Meta,

                Form = formResolver?.Invoke(formFieldHistoryDTO.FormId),
                FormFieldTemplate = formFieldTemplateResolver?.Invoke(formFieldHistoryDTO.FormFieldTemplateId),

                CreatedByUserId = formFieldHistoryDTO.CreatedByUserId,
                CreatedByUser = userResolver?.Invoke(formFieldHistoryDTO.CreatedByUserId),
                CreatedByTeamId = formFieldHistoryDTO.CreatedByTeamId,
                CreatedByTeam = teamResolver?.Invoke(formFieldHistoryDTO.CreatedByTeamId),

                NeedSync = false,

                FieldHistoryImageResourceId = string.IsNullOrEmpty(formFieldHistoryDTO.FieldHistoryImageResourceId) ? null : formFieldHistoryDTO.FieldHistoryImageResourceId,
                FieldHistoryImage = string.IsNullOrEmpty(formFieldHistoryDTO.FieldHistoryImageResourceId) ? null : resourceResolver.Invoke(formFieldHistoryDTO.FieldHistoryImageResourceId),

            };
        }
    }
}
