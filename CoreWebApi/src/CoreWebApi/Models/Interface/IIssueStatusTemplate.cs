/*
 * Declares an issue status template: color, title, hints text, int Sort, IsInitial and IsTerminal
 * flags, and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IIssueStatusTemplate
    {
        string Color { get; set; }
        DateTime CreatedDate { get; set; }
        string Hints { get; set; }
        string Id { get; set; }
        /// <summary>
        /// The two flags are independent bools, so a template could set both.
        /// </summary>
        bool IsInitial { get; set; }
        bool IsTerminal { get; set; }
        int Sort { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
    }
}
