/*
 * Stores a team as a Realm object keyed by Id, linked to its profile both by object and by id. Its
 * tags are not stored here.
 */
using System;
using System.Linq;
using Realms;

namespace Data.RealmDatabase.Model.Team
{
    public class RealmTeam : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Realm fills this with every RealmTeamTag whose Team points at this team, so a tag is
        /// attached by setting that link.
        /// </summary>
        [Backlink(nameof(RealmTeamTag.Team))]
        public IQueryable<RealmTeamTag> Tags { get; }

        public RealmTeamProfile TeamProfile { get; set; }

        public string TeamProfileId { get; set; }
    }
}
