/*
 * Extends the issue status service with two Realm-level calls. One looks up an issue template's
 * default status. The other adds a status history entry for an issue, with a status, a creation
 * date and an optional note that is null by default.
 */
using System;
using Data.RealmDatabase.Model.Issue;
using Business.Contract.Service.Issue;
using Realms;

namespace Business.Service.Issue
{
    using Contract.Model.Issue;
    using Data.RealmDatabase.Model.Issue;

    public interface IIssueStatusServiceInternal : IIssueStatusService
    {
        RealmIssueStatus GetDefaultIssueStatus(
            Realm realm,
            RealmIssueTemplate issueTemplate
        );

        RealmIssueStatusHistory AddIssueStatusHistory(
            Realm realm,
            RealmIssue realmIssue,
            RealmIssueStatus realmIssueStatus,
            DateTimeOffset createdDate,
            string note = null
        );
    }
}
