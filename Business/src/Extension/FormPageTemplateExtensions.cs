/*
 * Builds the Realm page template of a form from its synced DTO. It carries over the page number,
 * Height, Width, PaperWidth, PaperHeight and dates, and links the owning form template and the
 * page's image resource.
 */
using System;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Resource;
using Common.Extension;

namespace Business.Extension
{
    internal static class FormPageTemplateExtensions {

        /// <summary>
        /// formTemplateResolver may be null, but resourceResolver is invoked unconditionally, even
        /// when FormPageTemplateImageResourceId is null or empty. Callers must therefore always
        /// pass it, and it receives whatever id the DTO holds.
        /// </summary>
        public static RealmFormPageTemplate ToDB(this SyncFormPageTemplateDTO formPageTemplateDTO, 
            Func<string, RealmFormTemplate> formTemplateResolver,
            Func<string, RealmResource> resourceResolver)
        {
            formPageTemplateDTO.AssertNotNull(nameof(formPageTemplateDTO));
            return new RealmFormPageTemplate
            {
                Id = formPageTemplateDTO.Id,
                FormTemplateId = formPageTemplateDTO.FormTemplateId,
                Height = formPageTemplateDTO.Height,
                Width = formPageTemplateDTO.Width,
                Page = formPageTemplateDTO.Page,
                CreatedDate = formPageTemplateDTO.CreatedDate,
                ReceivedDate = formPageTemplateDTO.ReceivedDate,
                SyncedDate = formPageTemplateDTO.SyncedDate,

                FormTemplate = formTemplateResolver?.Invoke(formPageTemplateDTO.FormTemplateId),
                PaperWidth  = formPageTemplateDTO.PaperWidth,
                PaperHeight = formPageTemplateDTO.PaperHeight,              

                FormPageTemplateImageResourceId = formPageTemplateDTO.FormPageTemplateImageResourceId,
                FormPageTemplateImage = resourceResolver.Invoke(formPageTemplateDTO.FormPageTemplateImageResourceId),
            };
        }
    }
}
