/*
 * Persisted Realm record of an issue profile with code, digits and title. It is not
 * synchronizable, so it has no NeedSync flag, and its tags come from records pointing back at it.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueProfile : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        /// <summary>
        /// Stored as a string, not a number.
        /// </summary>
        public string Digits { get; set; }

        public string IssueTemplateCode { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Realm fills this from every RealmIssueProfileTag whose IssueProfile is this object. A
        /// new tag is created on the tag side, not added here.
        /// </summary>
        [Backlink(nameof(RealmIssueProfileTag.IssueProfile))]
        public IQueryable<RealmIssueProfileTag> Tags { get; }

        public string Title { get; set; }
    }
}
