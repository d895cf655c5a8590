/*
 * Persisted Realm record of device and platform details, kept entirely as strings under a unique
 * Id.
 */
using Realms;

namespace Data.RealmDatabase.Model.Installation
{
    public class RealmInstallationInfo : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Device { get; set; }

        public string DeviceName { get; set; }

        public string DeviceType { get; set; }

        public string Idiom { get; set; }

        public string Manufacturer { get; set; }

        public string Platform { get; set; }

        public string Version { get; set; }
    }
}
