/*
 * Abstract root of the field-history metadata classes here; it holds the settable DataInputInfo
 * that all of them inherit.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal abstract class BaseIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        public IDataInputInfo DataInputInfo { get; set; }
    }
}
