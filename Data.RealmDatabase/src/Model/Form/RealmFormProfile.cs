/*
 * Realm-persisted form profile keyed by Id that names a FormTemplateCode and a ProcessProfileId as
 * plain strings, with a title, creating user and team, and timestamps; RealmForm links to it
 * through FormProfile.
 */
using System;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmFormProfile : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string FormTemplateCode { get; set; }

        /// <summary>
        /// ProcessProfileId is an id string only, with no Realm link beside it.
        /// </summary>
        public string ProcessProfileId { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Title { get; set; }
    }
}
