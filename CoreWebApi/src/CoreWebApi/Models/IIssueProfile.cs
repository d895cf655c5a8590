/*
 * Declares an issue profile: code, digits, template code, title, a Current flag, and creation and
 * sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models
{
    public interface IIssueProfile
    {
        string Code { get; set; }
        /// <summary>
        /// Digits is a string, not a number, so leading zeros or non-digit text are not excluded.
        /// </summary>
        string Digits { get; set; }
        string IssueTemplateCode { get; set; }
        DateTime CreatedDate { get; set; }
        bool Current { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
    }
}
