/*
 * Time field metadata: the computable base plus a nullable Time that may stay unset.
 */
using System;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class TimeIssueFieldHistoryMetaData : BaseComputatableIssueFieldHistoryMetaData,
        ITimeIssueFieldHistoryMetaData
    {
        public DateTime? Time { get; set; }
    }
}
