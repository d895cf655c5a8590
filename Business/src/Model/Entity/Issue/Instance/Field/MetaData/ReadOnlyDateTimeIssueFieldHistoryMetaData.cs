/*
 * Read-only date-time field metadata: the computable base plus a nullable DateTime that may stay
 * unset.
 */
using System;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ReadOnlyDateTimeIssueFieldHistoryMetaData : BaseComputatableIssueFieldHistoryMetaData,
        IReadOnlyDateTimeIssueFieldHistoryMetaData
    {
        public DateTime? DateTime { get; set; }
    }
}
