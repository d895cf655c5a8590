/*
 * Stores one tag title for a team. RealmTeam.Tags reads tags back through the Team link, so
 * setting Team is what attaches the tag; TeamId is kept separately.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Team
{
    public class RealmTeamTag : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public RealmTeam Team { get; set; }

        public string TeamId { get; set; }

        public string Title { get; set; }
    }
}
