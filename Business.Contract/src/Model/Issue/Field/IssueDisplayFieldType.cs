using System;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Represents the kind of data that a <see cref="IIssueDisplayFieldTemplate"/> supports. 
    /// </summary>
    public enum IssueDisplayFieldType
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// Denotes that a <see cref="IIssueDisplayFieldTemplate"/> contains metadata.
        /// </summary>
        Attribute,
        /// <summary>
        /// Denotes that a <see cref="IIssueDisplayFieldTemplate"/> contains simple text.
        /// </summary>
        Text,
        /// <summary>
        /// Denotes that a <see cref="IIssueDisplayFieldTemplate"/> contains an <see cref="IIssueFieldTemplate"/>.
        /// </summary>
        Field
    }
}
