/*
 * Realm-persisted form instance keyed by Id, built from a RealmFormTemplate and a RealmFormProfile
 * and optionally belonging to a RealmProcess. It stores links and their ids side by side, a
 * decimal Rank, and NeedSync for ISynchronizable. Status history and participants are not stored
 * here; Realm derives them from rows that point back through their Form property.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Form
{
    public class RealmForm : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmFormProfile FormProfile { get; set; }

        public string FormProfileId { get; set; }

        [Backlink(nameof(RealmFormStatusHistory.Form))]
        public IQueryable<RealmFormStatusHistory> FormStatusHistory { get; }

        public RealmFormTemplate FormTemplate { get; set; }

        /// <summary>
        /// FormTemplateCode is a separate string from FormTemplateId, and the class derives neither
        /// from FormTemplate.
        /// </summary>
        public string FormTemplateCode { get; set; }

        public string FormTemplateId { get; set; }

        /// <summary>
        /// History uses the same Backlink target as FormStatusHistory, so both return the same
        /// RealmFormStatusHistory rows.
        /// </summary>
        [Backlink(nameof(RealmFormStatusHistory.Form))]
        public IQueryable<RealmFormStatusHistory> History { get; }

        public bool NeedSync { get; set; }

        public RealmProcess Process { get; set; }

        public string ProcessId { get; set; }

        public decimal Rank { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        [Backlink(nameof(RealmFormTeamParticipant.Form))]
        public IQueryable<RealmFormTeamParticipant> TeamParticipants { get; }

        [Backlink(nameof(RealmFormUserParticipant.Form))]
        public IQueryable<RealmFormUserParticipant> UserParticipants { get; }
    }
}
