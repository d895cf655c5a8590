/*
 * Records that a user takes part in a process, as a Realm object keyed by Id that also notes the
 * user and team that created the record. Each link (Process, User, CreatedByUser, CreatedByTeam)
 * sits beside a plain id string, and the two are separate fields, so setting one leaves the other
 * as it was.
 */
using System;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmProcessUserParticipant : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool NeedSync { get; set; }

        public RealmProcess Process { get; set; }

        public string ProcessId { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public RealmUser User { get; set; }

        public string UserId { get; set; }
    }
}
