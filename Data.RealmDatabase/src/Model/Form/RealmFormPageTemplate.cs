/*
 * Realm-persisted page of a RealmFormTemplate, numbered by Page, that links an image RealmResource
 * and holds integer sizes.
 */
using System;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmFormPageTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmResource FormPageTemplateImage { get; set; }

        public string FormPageTemplateImageResourceId { get; set; }

        public RealmFormTemplate FormTemplate { get; set; }

        public string FormTemplateId { get; set; }

        /// <summary>
        /// Width and Height are kept apart from PaperWidth and PaperHeight; all four are ints and
        /// nothing here relates or converts them.
        /// </summary>
        public int Height { get; set; }

        public int Page { get; set; }

        public int PaperHeight { get; set; }

        public int PaperWidth { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public int Width { get; set; }
    }
}
