using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using System;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    ///     Issue Field History Info.
    /// </summary>
    public interface IIssueFieldHistoryInfo
    {
        /// <summary>
        ///     Issue Field Template.
        /// </summary>
        /// <exception cref="ArgumentException">If <see cref="IIssueFieldTemplate"/> is not valid.</exception>
        IIssueFieldTemplate IssueFieldTemplate { get; }

        /// <summary>
        ///     Issue Field History meta data.
        /// </summary>
        /// <exception cref="ArgumentException">If <see cref="IIssueFieldHistoryMetaData"/> is not valid.</exception>
        IIssueFieldHistoryMetaData MetaData { get; }
    }

    /// <summary>
    ///     Issue Field History Info.
    /// </summary>
    /// <typeparam name="TValue">Issue Field History Value Type.</typeparam>
    public interface IIssueFieldHistoryInfo<out TValue> : IIssueFieldHistoryInfo
    {
        /// <summary>
        ///     Issue Field Value.
        /// </summary>
        /// <exception cref="ArgumentException">If <typeparamref name="TValue"/> is not valid.</exception>
        TValue Value { get; }
    }
}
