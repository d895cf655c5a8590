/*
 * Persisted Realm record of one value given to an issue field, tied to the issue, its field
 * template and its issue template. It carries optional image, input and scanning details and sync
 * state.
 */
using System;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;

namespace Data.RealmDatabase.Model.Issue
{
    public class RealmIssueFieldHistory : RealmObject, IRealmEntity, ISynchronizable, ICreatedByUserRealmEntity, ICreatedByTeamRealmEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public RealmTeam CreatedByTeam { get; set; }

        public string CreatedByTeamId { get; set; }

        public RealmUser CreatedByUser { get; set; }

        public string CreatedByUserId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Held as a raw string; this class does not parse or check it.
        /// </summary>
        public string DataInputInfoJson { get; set; }

        /// <summary>
        /// Nullable, so an unset input type reads as null, not zero.
        /// </summary>
        public int? DataInputType { get; set; }

        /// <summary>
        /// Optional link to a stored resource, with its id kept separately in
        /// FieldHistoryImageResourceId.
        /// </summary>
        public RealmResource FieldHistoryImage { get; set; }

        public string FieldHistoryImageResourceId { get; set; }

        public RealmIssue Issue { get; set; }

        public RealmIssueFieldTemplate IssueFieldTemplate { get; set; }

        public string IssueFieldTemplateId { get; set; }

        /// <summary>
        /// A plain string copied beside the field template link and not checked against that
        /// template's VersionReference.
        /// </summary>
        public string IssueFieldVersionReference { get; set; }

        public string IssueId { get; set; }

        public RealmIssueTemplate IssueTemplate { get; set; }

        public string IssueTemplateId { get; set; }

        public string Meta { get; set; }

        public bool NeedSync { get; set; }

        public DateTimeOffset? ReceivedDate { get; set; }

        /// <summary>
        /// Like DataInputInfoJson, stored as an unparsed string beside ScanningType.
        /// </summary>
        public string ScanningInfoJson { get; set; }

        public string ScanningType { get; set; }

        public DateTimeOffset? SyncedDate { get; set; }

        public string Value { get; set; }
    }
}
