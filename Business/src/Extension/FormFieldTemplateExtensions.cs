/*
 * Copies a synced form field template into its Realm model. Page, property, type, mandatory flag,
 * version reference, tags, attributes, field boxes, field type and dates are assigned directly,
 * and only the owning form template is resolved.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormFieldTemplateExtensions {

        /// <summary>
        /// The form template is the only link resolved: a null formTemplateResolver leaves
        /// FormTemplate null while FormTemplateId still holds the DTO value. Tags, Attributes and
        /// FieldBoxes are assigned as whole values, not rebuilt element by element.
        /// </summary>
        public static RealmFormFieldTemplate ToDB(this SyncFormFieldTemplateDTO formFieldTemplateDTO, Func<string, RealmFormTemplate> formTemplateResolver)
        {
            formFieldTemplateDTO.AssertNotNull(nameof(formFieldTemplateDTO));
            return new RealmFormFieldTemplate
            {
                Id = formFieldTemplateDTO.Id,
                FormTemplateId = formFieldTemplateDTO.FormTemplateId,

                Page = formFieldTemplateDTO.Page,
                Property = formFieldTemplateDTO.Property,
                Type = formFieldTemplateDTO.Type,
                Mandatory = formFieldTemplateDTO.Mandatory,

                VersionReference = formFieldTemplateDTO.VersionReference,
                Tags = formFieldTemplateDTO.Tags,
                Attributes = formFieldTemplateDTO.Attributes,
                FieldBoxes = formFieldTemplateDTO.FieldBoxes,
                FieldType = formFieldTemplateDTO.FieldType,

                CreatedDate = formFieldTemplateDTO.CreatedDate,
                ReceivedDate = formFieldTemplateDTO.ReceivedDate,
                SyncedDate = formFieldTemplateDTO.SyncedDate,

                FormTemplate = formTemplateResolver?.Invoke(formFieldTemplateDTO.FormTemplateId)
            };
        }
    }
}
