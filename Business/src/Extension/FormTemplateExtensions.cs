/*
 * Converts a synced form template into its Realm model. It copies code, title, description, sort
 * order, optional flag and language, resolves the process template and appends the tags.
 */
using System;
using System.Linq;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Process;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormTemplateExtensions {

        public static RealmFormTemplate ToDB(this SyncFormTemplateDTO formTemplateDTO,
            Func<string, RealmProcessTemplate> processTemplateResolver)
        {
            formTemplateDTO.AssertNotNull(nameof(formTemplateDTO));
            // A null processTemplateResolver leaves ProcessTemplate null while ProcessTemplateId
            // is kept.
            var formTemplate = new RealmFormTemplate
            {
            	Id = formTemplateDTO.Id,
            	Code = formTemplateDTO.Code,
            	Title = formTemplateDTO.Title,
            	Description = formTemplateDTO.Description,
            	CreatedDate = formTemplateDTO.CreatedDate,
				ReceivedDate = formTemplateDTO.ReceivedDate,
				SyncedDate = formTemplateDTO.SyncedDate,
            	
            	Sort = formTemplateDTO.Sort,
            	
            	ProcessTemplateId = formTemplateDTO.ProcessTemplateId,
            	ProcessTemplate = processTemplateResolver?.Invoke(formTemplateDTO.ProcessTemplateId),

            	Optional = formTemplateDTO.Optional,
            	Language = formTemplateDTO.Language,
            };
            // A null Tags list is treated as empty through Enumerable.Empty, so a template without
            // tags gets no entries instead of an exception. Otherwise each tag is appended in
            // order.
            foreach (var tag in formTemplateDTO.Tags ?? Enumerable.Empty<string>())
            {
            	formTemplate.Tags.Add(tag);
            }
            return formTemplate;
        }
    }
}
