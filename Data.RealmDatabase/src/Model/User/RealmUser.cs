/*
 * Stores a user as a Realm object keyed by Id, with display name, email, locale, avatar address
 * and default team id, plus a Current flag and creation, receipt and sync dates.
 */
using System;
using Realms;

namespace Data.RealmDatabase.Model.User
{
    public class RealmUser : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string AvatarUrl { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        public string DefaultTeamId { get; set; }

        public string DisplayName { get; set; }

        public string Email { get; set; }

        public string Locale { get; set; }

        public DateTimeOffset ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }
    }
}
