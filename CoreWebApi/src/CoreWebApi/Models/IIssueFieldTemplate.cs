/*
 * Declares the get-and-set shape of an issue field template: its type strings, attribute and box
 * strings, a Mandatory flag, an int Sort, a tag list, a version reference, and creation and sync
 * dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models
{
    public interface IIssueFieldTemplate
    {
        string Attributes { get; set; }
        DateTime CreatedDate { get; set; }
        string FieldBoxes { get; set; }
        string FieldType { get; set; }
        string Id { get; set; }
        string IssueTemplateId { get; set; }
        bool Mandatory { get; set; }
        /// <summary>
        /// Sort is a plain int with no declared range or uniqueness.
        /// </summary>
        int Sort { get; set; }
        string Property { get; set; }
        DateTime SyncedDate { get; set; }
        /// <summary>
        /// Tags is a List&lt;string&gt;, so callers can replace it through the setter or change it
        /// in place.
        /// </summary>
        List<string> Tags { get; set; }
        string Type { get; set; }
        string VersionReference { get; set; }
    }
}
