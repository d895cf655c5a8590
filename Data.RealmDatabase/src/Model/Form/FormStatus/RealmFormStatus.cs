/*
 * Realm-persisted status a form can hold within a RealmFormTemplate, with flags marking it
 * initial, draft, passed or terminal, an integer Sort and a color.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Data.RealmDatabase.Model.Form.FormStatus
{
    public class RealmFormStatus : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Color { get; set; }

        public bool ConditionalEditing { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Realm-managed list of field tags kept next to ConditionalEditing; having no setter, it
        /// is edited in place rather than replaced, like Tags below.
        /// </summary>
        public IList<string> EditableFormFieldTags { get; }

        public RealmFormTemplate FormTemplate { get; set; }

        public string FormTemplateId { get; set; }

        public bool IsDraft { get; set; }

        public bool IsInitial { get; set; }

        public bool IsPassed { get; set; }

        public bool IsTerminal { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public IList<string> Tags { get; }

        public string Title { get; set; }
    }
}
