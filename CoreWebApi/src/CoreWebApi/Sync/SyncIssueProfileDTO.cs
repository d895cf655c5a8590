/*
 * Holds an issue profile for sync. The profile is linked to its template by code, not by id.
 * MessagePack keys are the property names.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Issue profile of the issue template named by IssueTemplateCode.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueProfileDTO : ISyncedEntity, IIssueProfile, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string IssueTemplateCode { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        /// <summary>
        /// A string, not a number, so leading zeros are kept as given.
        /// </summary>
        public string Digits { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        /// <summary>
        /// A flag carried as given; this type does not check how many profiles have it set.
        /// </summary>
        public bool Current { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
    }
}
