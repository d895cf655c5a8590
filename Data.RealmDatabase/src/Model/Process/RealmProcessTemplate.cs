/*
 * Stores a process template as a Realm object keyed by Id, with its embedded display template, its
 * subcategory and a list of tags. The form templates that use it are not stored here; they are
 * found through a backlink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.Form;
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmProcessTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        /// <summary>
        /// Realm fills this with every RealmFormTemplate whose ProcessTemplate points at this
        /// object. It has no setter and changes only when those form templates change.
        /// </summary>
        [Backlink(nameof(RealmFormTemplate.ProcessTemplate))]
        public IQueryable<RealmFormTemplate> FormsTemplates { get; }

        public bool IsPublished { get; set; }

        public RealmEmbeddedProcessDisplayTemplate ProcessDisplayTemplate { get; set; }

        public string ProcessProfileId { get; set; }

        public string PublishMessage { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public RealmSubcategory Subcategory { get; set; }

        public string SubcategoryId { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public IList<string> Tags { get; }

        public string Title { get; set; }
    }
}
