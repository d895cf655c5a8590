/*
 * Extends the issue field service with internal calls that add issue field histories. One works on
 * a Realm and a Realm issue and returns the read-only histories as a list. The two asynchronous
 * calls work on business issues and add either one history from a history info or several from a
 * sequence of infos, each at the given creation date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Data.RealmDatabase.Model.Issue;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Realms;

namespace Business.Service.Issue
{
    using Contract.Model.Issue.Field;

    public interface IIssueFieldServiceInternal : IIssueFieldService
    {
        IReadOnlyList<RealmIssueFieldHistory> AddReadOnlyIssueFieldHistory(
            Realm realm,
            RealmIssue realmIssue,
            DateTimeOffset createdDate
        );

        Task<IIssueFieldHistory> AddIssueFieldHistoryInternalAsync(
            IIssue issue,
            IIssueFieldHistoryInfo historyInfo,
            DateTimeOffset createdDate
        );

        Task<IEnumerable<IIssueFieldHistory>> AddIssueFieldHistoriesInternalAsync(
            IIssue issue,
            IEnumerable<IIssueFieldHistoryInfo> issueFieldsInfo,
            DateTimeOffset createdDate
        );
    }
}
