/*
 * A contract that exposes a field template's id, version reference, type names, attribute and box
 * text, and creation time.
 */
using CoreWebApi.Infrastructure.Json;
using System;

namespace CoreWebApi.Models
{
    public interface IFieldTemplate
    {
        string Id { get; set; }
        string Attributes { get; set; }
        string VersionReference { get; set; }
        string FieldType { get; set; }
        string Type { get; set; }
        string FieldBoxes { get; set; }
        DateTime CreatedDate { get; set; }
    }
}
