using Realms;

namespace Data.RealmDatabase.Model.Project
{
    public class RealmRevokedProject : RealmObject
    {
        public string ProjectId { get; set; }
    }
}
