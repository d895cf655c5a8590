/*
 * Declares an attribute, version reference, form template code and Text for a process display
 * field.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessDisplayFieldTemplateAttribute
    {
        string Attribute { get; set; }
        string VersionReference { get; set; }
        string FormTemplateCode { get; set; }
        string Text { get; set; }
    }
}
