/*
 * Realm-persisted comment on a RealmForm holding text in Value, mentioned user ids and an optional
 * parent comment, so replies form a chain of RealmFormComment links.
 */
using System;
using System.Collections.Generic;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmFormComment : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmForm Form { get; set; }

        public string FormId { get; set; }

        public IList<string> MentionedUserIds { get; }

        public bool NeedSync { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        /// <summary>
        /// ReplyToComment points to this same type; a comment without it has no parent, and since
        /// no backlink lists replies, they are found by querying ReplyToCommentId.
        /// </summary>
        public RealmFormComment ReplyToComment { get; set; }

        public string ReplyToCommentId { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Value { get; set; }
    }
}
