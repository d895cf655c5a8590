/*
 * Declares an issue template: code, title, subcategory id, publish flag and message, a Current
 * flag, tags, and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models
{
    public interface IIssueTemplate
    {
        string Code { get; set; }
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        bool IsPublished { get; set; }
        bool Current { get; set; }
        string PublishMessage { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        string SubcategoryId { get; set; }
        /// <summary>
        /// Tags is an ICollection&lt;string&gt;, so callers can rely on add, remove and count, not
        /// on indexing.
        /// </summary>
        ICollection<string> Tags { get; set; }
    }
}
