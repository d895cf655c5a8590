/*
 * Created-date field metadata, adding a nullable DateTime that stays null when no value is set.
 */
using System;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class CreatedDateIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData,
        ICreatedDateIssueFieldHistoryMetaData
    {
        public DateTime? DateTime { get; set; }
    }
}
