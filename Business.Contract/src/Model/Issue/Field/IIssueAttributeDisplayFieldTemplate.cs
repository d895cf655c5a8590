using System;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Represents issue metadata (e.g. drawing, location etc.) that is rendered on the dedicated issue header
    /// </summary>
    public interface IIssueAttributeDisplayFieldTemplate : IIssueDisplayFieldTemplate
    {
        /// <summary>
        /// Gets the <see cref="IssueDisplayAttribute"/> that describes the metadata
        /// </summary>
        IssueDisplayAttribute Attribute { get; }
    }
}
