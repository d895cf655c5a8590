/*
 * Declares a form field template: attribute, box, field type and type strings, a Mandatory flag,
 * an int Page, a tag list, owning template id, version reference, and dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Models.Interface
{
    public interface IFormFieldTemplate
    {
        string Attributes { get; set; }
        DateTime CreatedDate { get; set; }
        string FieldBoxes { get; set; }
        string FieldType { get; set; }
        string FormTemplateId { get; set; }
        string Id { get; set; }
        bool Mandatory { get; set; }
        /// <summary>
        /// Page is an int, matching the int Page on IFormPageTemplate; no range is declared.
        /// </summary>
        int Page { get; set; }
        string Property { get; set; }
        DateTime SyncedDate { get; set; }
        string Type { get; set; }
        string VersionReference { get; set; }
        /// <summary>
        /// Tags here is a List&lt;string&gt;, while IFormTemplate uses ICollection&lt;string&gt;,
        /// so code handling both cannot assume the same type.
        /// </summary>
        List<string> Tags { get; set; }
    }
}
