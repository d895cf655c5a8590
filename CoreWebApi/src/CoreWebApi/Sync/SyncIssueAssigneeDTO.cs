/*
 * Carries the assignment of one team and a list of user ids to an issue, as a MessagePack map
 * keyed by property name. It has the same shape as the form assignee DTO, with IssueId in place of
 * FormId.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueAssigneeDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
        /// <summary>
        /// Starts as an empty list, not null, on a new instance.
        /// </summary>
        public List<string> UserIds { get; set; } = new List<string>();
        public string IssueId { get; set; } = string.Empty;
    }
}
