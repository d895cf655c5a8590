/*
 * Marks a project as revoked; ProjectId is the only field and is also the primary key.
 */
using Realms;

namespace Data.RealmDatabase.Model.Project
{
    public class RealmRevokedProject : RealmObject
    {
        [PrimaryKey]
        public string ProjectId { get; set; }
    }
}
