/*
 * Carries one historical value of an issue field as a MessagePack map keyed by property name. The
 * value is tied to its issue, issue template, field template and a field version reference, along
 * with the creator ids and three timestamps.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueFieldHistoryDTO : ISyncedEntity, IIssueFieldHistory
    {
        public string Id { get; set; } = string.Empty;
        public string IssueId { get; set; } = string.Empty;
        public string IssueTemplateId { get; set; } = string.Empty;
        public string IssueFieldTemplateId { get; set; } = string.Empty;
        public string IssueFieldVersionReference { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        /// <summary>
        /// Value, FieldHistoryImageResourceId and Meta are plain strings that default to empty, so
        /// an unset value and a deliberately empty one look the same.
        /// </summary>
        public string Value { get; set; } = string.Empty;
        public string FieldHistoryImageResourceId { get; set; } = string.Empty;
        public string Meta { get; set; } = string.Empty;
    }
}
