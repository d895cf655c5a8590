/*
 * Stores a project as a Realm object keyed by Id, with its code, display name, language, time
 * zone, logo address and tags.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Data.RealmDatabase.Model.Project
{
    public class RealmProject : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Code { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public bool Current { get; set; }

        public string DisplayName { get; set; }

        public string Language { get; set; }

        public string LogoUrl { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        /// <summary>
        /// There is no setter because Realm owns this list, so tags are changed by adding to or
        /// removing from it.
        /// </summary>
        public IList<string> Tags { get; }

        public string TimeZone { get; set; }
    }
}
