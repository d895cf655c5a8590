/*
 * Declares an issue status: color, title, int Sort, tag lists, four state flags, a
 * ConditionalEditing flag with its editable field tags, an owning template id, and dates.
 */
using CoreWebApi.Models.Interface;
using System;
using System.Collections.Generic;
using MessagePack;

namespace CoreWebApi.Models
{
    public interface IIssueStatus
    {
        string Color { get; set; }
        bool ConditionalEditing { get; set; }
        DateTime CreatedDate { get; set; }
        /// <summary>
        /// This list sits beside the ConditionalEditing flag but is its own property, so it can be
        /// set whatever that flag holds.
        /// </summary>
        List<string> EditableIssueFieldTags { get; set; }
        string Id { get; set; }
        /// <summary>
        /// IsDraft, IsInitial, IsPassed and IsTerminal are independent bools, so nothing here stops
        /// several of them being true at once.
        /// </summary>
        bool IsDraft { get; set; }
        bool IsInitial { get; set; }
        bool IsPassed { get; set; }
        string IssueTemplateId { get; set; }
        bool IsTerminal { get; set; }
        int Sort { get; set; }
        DateTime SyncedDate { get; set; }
        List<string> Tags { get; set; }
        string Title { get; set; }
    }
}
