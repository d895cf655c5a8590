/*
 * Maps one sync template DTO onto either a form-template or an issue-template database record.
 * Both overloads copy the same shared fields and pass TemplateId to the supplied resolver to fill
 * the related template reference. The compiler picks the overload from the resolver's return type.
 */
using CoreWebApi.Sync;
using System;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Issue;

namespace Business.Extension.ExternalDataCapture
{
    public static class ExternalDataCaptureExtensions
    {
        /// <summary>
        /// Neither dto nor the resolver is checked, so a null value for either throws
        /// NullReferenceException.
        /// </summary>
        public static RealmFormTemplateExternalDataCaptureTemplate ToDB(this SyncDataCaptureTemplateDTO dto, 
            Func < String, RealmFormTemplate> formTemplateResolver)
        {
            return new RealmFormTemplateExternalDataCaptureTemplate
            {
                Id = dto.Id,
                Title = dto.Title,
                SourceType = dto.SourceType,
                CreatedDate = dto.CreatedDate,
                ReceivedDate = dto.ReceivedDate,
                SyncedDate = dto.SyncedDate,
                FormTemplateId = dto.TemplateId,
                FormTemplate = formTemplateResolver.Invoke(dto.TemplateId),
                ExtractionConfigurations = dto.ExtractionConfigurations
            };
        }

        public static RealmIssueTemplateExternalDataCaptureTemplate ToDB(this SyncDataCaptureTemplateDTO dto,
            Func<String, RealmIssueTemplate> issueTemplateResolver)
        {
            return new RealmIssueTemplateExternalDataCaptureTemplate
            {
                Id = dto.Id,
                Title = dto.Title,
                SourceType = dto.SourceType,
                CreatedDate = dto.CreatedDate,
                ReceivedDate = dto.ReceivedDate,
                SyncedDate = dto.SyncedDate,
                IssueTemplateId = dto.TemplateId,
                IssueTemplate = issueTemplateResolver.Invoke(dto.TemplateId),
                ExtractionConfigurations = dto.ExtractionConfigurations
            };
        }
    }
}
