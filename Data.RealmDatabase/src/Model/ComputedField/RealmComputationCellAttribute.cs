/*
 * Realm-persisted cell mapping with no primary key and no IRealmEntity interface, reached from its
 * RealmComputationTemplate through that type's CellAttributes backlink.
 */
using Realms;

namespace Data.RealmDatabase.Model.ComputedField
{
    public class RealmComputationCellAttribute : RealmObject
    {
        public string CellAddress { get; set; }

        public string FieldVersionReference { get; set; }

        public string MappingType { get; set; }

        public RealmComputationTemplate RealmComputationTemplate { get; set; }

        public string RealmComputationTemplateId { get; set; }

        public string WorksheetName { get; set; }
    }
}
