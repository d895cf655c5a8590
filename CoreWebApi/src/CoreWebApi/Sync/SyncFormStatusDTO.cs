/*
 * Holds one form status for sync. The flags mark where the status stands in the form flow.
 * MessagePack keys are the property names, so renaming one breaks the data exchanged.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A status a form of its template can take; it travels nested in its form template.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormStatusDTO : ISyncedEntity, IFormStatus
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        /// <summary>
        /// Sets the order of statuses within a template.
        /// </summary>
        public int Sort { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string FormTemplateId { get; set; } = string.Empty;
        public bool IsDraft { get; set; }
        public bool IsInitial { get; set; }
        public bool IsTerminal { get; set; }
        public bool IsPassed { get; set; }
        public string Color { get; set; } = string.Empty;
        public bool ConditionalEditing { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance never has a null tag list.
        /// </summary>
        public List<string> EditableFormFieldTags { get; set; } = new List<string>();
        public List<string> Tags { get; set; } = new List<string>();
    }
}
