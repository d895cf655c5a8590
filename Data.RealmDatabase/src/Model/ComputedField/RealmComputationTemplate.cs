/*
 * Realm-persisted computation template keyed by Id, holding a spreadsheet string, an item template
 * id and type, and a list of preset ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;

namespace Data.RealmDatabase.Model.ComputedField
{
    public class RealmComputationTemplate : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Realm derives this read-only set from every RealmComputationCellAttribute whose
        /// RealmComputationTemplate points here; it is not stored and follows those rows as they
        /// change.
        /// </summary>
        [Backlink(nameof(RealmComputationCellAttribute.RealmComputationTemplate))]
        public IQueryable<RealmComputationCellAttribute> CellAttributes { get; }

        public DateTimeOffset CreatedDate { get; set; }

        public string ItemTemplateId { get; set; }

        public string ItemType { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        /// <summary>
        /// Getter-only because Realm manages the list; on a managed object, ids are added or
        /// removed in place within a write transaction.
        /// </summary>
        public IList<string> SpreadSheetPresetIds { get; }

        public string Spreadsheet { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
