using Realms;

namespace Data.RealmDatabase.Model.Synchronization
{
    public class RealmSynchronizationSession : RealmObject
    {
    }
}
