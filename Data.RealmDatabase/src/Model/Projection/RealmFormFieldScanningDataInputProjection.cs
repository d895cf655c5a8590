/*
 * Stores one scanning data input on a form field, keyed by Id. It is tied to its process, form,
 * user input and field history entry through id strings only. The scan and data input details are
 * held as JSON text.
 */
using Realms;

namespace Data.RealmDatabase.Model.Projection
{
    public class RealmFormFieldScanningDataInputProjection : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string DataInputInfoJson { get; set; }

        public string DataInputTypes { get; set; }

        public string Extra { get; set; }

        public string FormFieldHistoryId { get; set; }

        public string FormId { get; set; }

        public string FormUserInputId { get; set; }

        public string MetaDataDataInputInfoJson { get; set; }

        public string ProcessId { get; set; }

        public string ScanningContentHash { get; set; }

        public string ScanningInfoJson { get; set; }

        public string ScanningType { get; set; }
    }
}
