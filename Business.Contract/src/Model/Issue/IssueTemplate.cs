/*
 * Issue template entity with a code, title, publish state and message, a subcategory, tags,
 * timestamps and an IIssueDisplayTemplate.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Category;

namespace Business.Contract.Model.Issue
{
    public interface IIssueTemplate : IEntity
    {
        String Code { get; }
        String Title { get; }
        Boolean IsPublished { get; }
        String PublishMessage { get; }
        IIssueDisplayTemplate IssueDisplayTemplate { get; }
        ISubcategory Subcategory { get; }
        IReadOnlyCollection<String> Tags { get; }
        DateTimeOffset CreatedDate { get; }
        DateTimeOffset ReceivedDate { get; }
        #region Setup
        #endregion
    }

    /// <summary>
    /// Issue header attributes; as an enum, this type can serve as TAttribute in
    /// IAttributeHeaderDisplayFieldTemplate, and Unknown is zero.
    /// </summary>
    public enum IssueHeaderDisplayAttribute
    {
        Unknown,

        ClientId,

        TemplateTitle,

        ProfileTitle
    }
}
