/*
 * Declares a form status: color, title, int Sort, tags, four state flags, ConditionalEditing with
 * editable field tags, the owning form template id, and dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IFormStatus
    {
        string Color { get; set; }
        bool ConditionalEditing { get; set; }
        DateTime CreatedDate { get; set; }
        List<string> EditableFormFieldTags { get; set; }
        string FormTemplateId { get; set; }
        string Id { get; set; }
        /// <summary>
        /// IsDraft, IsInitial, IsPassed and IsTerminal are separate bools with no rule here that
        /// keeps them exclusive.
        /// </summary>
        bool IsDraft { get; set; }
        bool IsInitial { get; set; }
        bool IsPassed { get; set; }
        bool IsTerminal { get; set; }
        int Sort { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        List<string> Tags { get; set; }
    }
}
