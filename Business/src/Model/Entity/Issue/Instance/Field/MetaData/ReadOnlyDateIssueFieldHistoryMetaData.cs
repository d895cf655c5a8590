/*
 * Read-only date field metadata: the computable base plus a nullable Date that may stay unset.
 */
using System;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ReadOnlyDateIssueFieldHistoryMetaData : BaseComputatableIssueFieldHistoryMetaData,
        IReadOnlyDateIssueFieldHistoryMetaData
    {
        public DateTime? Date { get; set; }
    }
}
