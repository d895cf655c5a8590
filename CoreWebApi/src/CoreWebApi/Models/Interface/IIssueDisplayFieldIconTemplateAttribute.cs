/*
 * Declares two independent interfaces: one holding an Icon string, the other an attribute, version
 * reference, issue template code and Text.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IIssueDisplayFieldIconTemplateAttribute
    {
        string Icon { get; set; }
    }

    /// <summary>
    /// This interface does not extend the icon one, so a type needing both properties sets must
    /// implement both.
    /// </summary>
    public interface IIssueDisplayFieldTemplateAttribute
    {
        string Attribute { get; set; }
        string VersionReference { get; set; }
        string IssueTemplateCode { get; set; }
        string Text { get; set; }
    }
}
