/*
 * Realm-persisted dashboard keyed by Id, recording its creating user and team as references plus
 * ids, with a title, type, sort order, tags and free-form strings for attributes and external
 * metadata.
 */
using System;
using System.Collections.Generic;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Dashboard
{
    public class RealmDashboard : RealmObject, IRealmEntity, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Attributes { get; set; }

        /// <summary>
        /// CreatedByTeam and CreatedByTeamId are separate stored values; the class derives neither
        /// from the other, so both need setting, and the same holds for the user pair.
        /// </summary>
        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string ExternalMeta { get; set; }

        public string ExternalReference { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public int Sort { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// Realm-managed list of strings with no setter, so tags are edited in place.
        /// </summary>
        public IList<string> Tags { get; }

        public string Title { get; set; }

        public string Type { get; set; }
    }
}
