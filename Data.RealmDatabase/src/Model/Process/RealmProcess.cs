/*
 * Persisted Realm record of a process placed on a drawing and location, with template, profile,
 * number and sync state. Controllers, forms and participants are not stored on it. Realm derives
 * each set from records whose Process link points here, so they change whenever those records are
 * added, deleted or repointed.
 */
using System;
using System.Linq;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Process
{
    public class RealmProcess : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// A string here, while RealmLocation keeps ClientId as a nullable int.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Read-only backlink over RealmProcessController.Process; controllers are added by
        /// creating that record.
        /// </summary>
        [Backlink(nameof(RealmProcessController.Process))]
        public IQueryable<RealmProcessController> Controllers { get; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public RealmDrawing Drawing { get; set; }

        public string DrawingId { get; set; }

        public string ExternalReference { get; set; }

        /// <summary>
        /// Filled by Realm from every RealmForm whose Process is this object. nameof makes a rename
        /// of that property a compile error.
        /// </summary>
        [Backlink(nameof(RealmForm.Process))]
        public IQueryable<RealmForm> Forms { get; }

        public RealmLocation Location { get; set; }

        public string LocationId { get; set; }

        public bool NeedSync { get; set; }

        public int Number { get; set; }

        public RealmProcessProfile ProcessProfile { get; set; }

        public string ProcessProfileId { get; set; }

        public RealmProcessTemplate ProcessTemplate { get; set; }

        /// <summary>
        /// The template code is a third column beside ProcessTemplateId and the ProcessTemplate
        /// link, and it is set independently.
        /// </summary>
        public string ProcessTemplateCode { get; set; }

        public string ProcessTemplateId { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        [Backlink(nameof(RealmProcessTeamParticipant.Process))]
        public IQueryable<RealmProcessTeamParticipant> TeamParticipants { get; }

        [Backlink(nameof(RealmProcessUserParticipant.Process))]
        public IQueryable<RealmProcessUserParticipant> UserParticipants { get; }

        /// <summary>
        /// X and Y are plain doubles with no unit or range enforced here.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }
    }
}
