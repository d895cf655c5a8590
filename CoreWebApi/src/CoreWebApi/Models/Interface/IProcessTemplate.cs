/*
 * Declares a process template: code, title, subcategory id, publish flag and message, a Current
 * flag, tags, and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessTemplate
    {
        string Code { get; set; }
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        /// <summary>
        /// IsPublished and Current are separate flags, so each can be set without the other.
        /// </summary>
        bool IsPublished { get; set; }
        string PublishMessage { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        bool Current { get; set; }
        string SubcategoryId { get; set; }
        /// <summary>
        /// Tags is an ICollection&lt;string&gt;, so only collection operations can be relied on.
        /// </summary>
        ICollection<string> Tags { get; set; }
    }
}
