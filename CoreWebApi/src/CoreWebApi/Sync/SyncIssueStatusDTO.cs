/*
 * Holds one issue status for sync. It has the same fields as the form status, but is tied to an
 * issue template. MessagePack keys are the property names.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A status an issue of its template can take; it travels nested in its issue template.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueStatusDTO : ISyncedEntity, IIssueStatus
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// Sets the order of statuses within their issue template.
        /// </summary>
        public int Sort { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string IssueTemplateId { get; set; } = string.Empty;
        public bool IsDraft { get; set; }
        public bool IsInitial { get; set; }
        public bool IsTerminal { get; set; }
        public bool IsPassed { get; set; }
        public string Color { get; set; } = string.Empty;
        public bool ConditionalEditing { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance never has a null tag list.
        /// </summary>
        public List<string> EditableIssueFieldTags { get; set; } = new List<string>();
        public List<string> Tags { get; set; } = new List<string>();
    }
}
