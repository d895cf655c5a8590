/*
 * Declares a form template: code, title, description, language, parent process template id, int
 * Sort, an Optional flag, tags, and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IFormTemplate
    {
        string Code { get; set; }
        DateTime CreatedDate { get; set; }
        string Description { get; set; }
        string Id { get; set; }
        string ProcessTemplateId { get; set; }
        int Sort { get; set; }
        bool Optional { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        string Language { get; set; }
        /// <summary>
        /// Tags is an ICollection&lt;string&gt;, so only collection operations can be relied on.
        /// </summary>
        ICollection<string> Tags { get; set; }
    }
}
