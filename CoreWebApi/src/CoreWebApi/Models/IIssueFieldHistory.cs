/*
 * Declares the get-and-set properties of an issue field history record: string ids for creator,
 * team, issue, template and field version, a free-text Value and Meta, and two DateTime stamps.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models
{
    public interface IIssueFieldHistory
    {
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string IssueFieldTemplateId { get; set; }
        string IssueFieldVersionReference { get; set; }
        string IssueId { get; set; }
        string IssueTemplateId { get; set; }
        string Meta { get; set; }
        DateTime SyncedDate { get; set; }
        /// <summary>
        /// Value is a plain string, so typed field content has to be carried as text.
        /// </summary>
        string Value { get; set; }
    }
}
