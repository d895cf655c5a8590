/*
 * Stores a team profile keyed by Id, with its title, a Current flag, and creation, receipt and
 * sync dates. SyncedDate stays null until it is set.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.Team
{
    public class RealmTeamProfile : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
