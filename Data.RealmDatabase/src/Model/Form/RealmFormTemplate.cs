/*
 * Persisted Realm description of a form kind, linked to a process template. Its field templates
 * and statuses are not stored here; Realm derives them from the objects that point back at this
 * template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmFormTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Realm computes this read-only set from every RealmFormFieldTemplate whose FormTemplate
        /// is this object. nameof turns a rename of that property into a compile error.
        /// </summary>
        [Backlink(nameof(RealmFormFieldTemplate.FormTemplate))]
        public IQueryable<RealmFormFieldTemplate> FormFieldTemplates { get; }

        [Backlink(nameof(RealmFormStatus.FormTemplate))]
        public IQueryable<RealmFormStatus> FormStatuses { get; }

        public string Language { get; set; }

        public bool Optional { get; set; }

        public RealmProcessTemplate ProcessTemplate { get; set; }

        public string ProcessTemplateId { get; set; }

        /// <summary>
        /// This date is not nullable here, unlike on the synchronizable records, so an unset value
        /// reads as default(DateTimeOffset).
        /// </summary>
        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// The list is getter-only because Realm owns it; strings are added or removed inside a
        /// write transaction, never replaced by a new list.
        /// </summary>
        public IList<string> Tags { get; }

        public string Title { get; set; }
    }
}
