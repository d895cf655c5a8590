/*
 * Realm-persisted entry recording that a RealmForm took a RealmFormStatus, with an optional note,
 * creator fields and NeedSync for ISynchronizable.
 */
using System;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Form.FormStatus
{
    public class RealmFormStatusHistory : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Form is the link that both RealmForm.FormStatusHistory and RealmForm.History are built
        /// from, so setting it adds this entry to both.
        /// </summary>
        public RealmForm Form { get; set; }

        public string FormId { get; set; }

        public RealmFormStatus FormStatus { get; set; }

        public string FormStatusId { get; set; }

        public bool NeedSync { get; set; }

        public string Note { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
