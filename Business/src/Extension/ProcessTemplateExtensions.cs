/*
 * Converts a synced process template DTO into a Realm process template, resolving its subcategory,
 * converting its nested display template and copying its tags.
 */
namespace Business.Extension
{
    using System;
    using Common.Extension;
    using CoreWebApi.Sync;
    using Data.RealmDatabase.Model.Category;
    using Data.RealmDatabase.Model.Process;

    internal static class ProcessTemplateExtensions
    {
        public static RealmProcessTemplate ToDB(
            this SyncProcessTemplateDTO processTemplateDTO,
            Func<string, RealmSubcategory> subcategoryResolver)
        {
            processTemplateDTO.AssertNotNull(nameof(processTemplateDTO));

            var db = new RealmProcessTemplate()
            {
                Id = processTemplateDTO.Id,
                Code = processTemplateDTO.Code,
                Title = processTemplateDTO.Title,
                Current = processTemplateDTO.Current,
                CreatedDate = processTemplateDTO.CreatedDate,
                ReceivedDate = processTemplateDTO.ReceivedDate,
                SyncedDate = processTemplateDTO.SyncedDate,
                IsPublished = processTemplateDTO.IsPublished,
                PublishMessage = processTemplateDTO.PublishMessage,
                SubcategoryId = processTemplateDTO.SubcategoryId
            };

            db.Subcategory = subcategoryResolver?.Invoke(processTemplateDTO.SubcategoryId);
            // A missing display template stays null and does not reach the display template
            // conversion.
            db.ProcessDisplayTemplate = processTemplateDTO.ProcessDisplayTemplate?.ToDB();

            // Tags are added one by one to the new record's own Tags collection rather than
            // assigned. A null Tags on the DTO makes the foreach throw, so the DTO needs an empty
            // list when there are no tags.
            foreach (var tag in processTemplateDTO.Tags)
            {
                db.Tags.Add(tag);
            }
            
            return db;
        }
    }
}
