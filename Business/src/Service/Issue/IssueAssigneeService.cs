/*
 * Reads and writes the assignee records of an issue in the current project's Realm database. Each
 * method does its Realm work through ExecuteInRealmThreadAsync, converts the RealmIssueAssignee
 * records to IIssueAssignee inside a fresh ConversionContext, and then awaits ResolveAsync on the
 * result. Setting an assignee never edits an existing record; it adds a new one.
 * GetCurrentAssigneeAsync then picks the current assignee by ordering all of the issue's records.
 * ObserveAssignees re-runs its query each time the children observer reports a change under the
 * issue.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Business.Contract.Service.Issue;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Manager;
using Business.Provider;
using Business.Service.ErrorTracking;
using RxUI = ReactiveUI;
using Business.Contract.Model.Team;
using Business.Contract.Model.Project;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Extension;
using Realms;
using Business.Helper;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Model.Team;
using Business.Model.EntityConverter;
using Common.Extension;
using Common.Helper;
using Core.Sync;
using DynamicData;
using DynamicData.Binding;
using Business.Service.Search;
using Business.Extension;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Assignee;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Observer;
using EntitySynchronizer.Contract.Listener;

namespace Business.Service.Issue
{
    /// <summary>
    /// One set of methods serves both the issue-specific contract and the generic assignee
    /// contract.
    /// </summary>
    class IssueAssigneeService :
        AbstractProjectContextedService,
        IIssueAssigneeService,
        IAssigneeService<IIssue, IIssueAssignee>
    {
        /// <summary>
        /// Every call passes it a ConversionContext created for that single conversion and disposed
        /// right after.
        /// </summary>
        private readonly IEntityConverter<RealmIssueAssignee, IIssueAssignee> _assigneeEntityConverter;
        /// <summary>
        /// Its emissions carry no data that is used here; each one only triggers a fresh query in
        /// ObserveAssignees.
        /// </summary>
        private readonly IChildrenObserver<IIssueAssignee> _issueAssigneeChildrenObserver;
        /// <summary>
        /// Supplies the Id of each record written by SetAssigneeAsync.
        /// </summary>
        private readonly IEntityIdGenerator<IIssueAssignee> _issueAssigneeIdGenerator;
        /// <summary>
        /// Notified only after the new record is written, converted and resolved.
        /// </summary>
        private readonly IEntityCreatedListener<IIssueAssignee> _issueAssigneeEntityCreatedListener;

        public IssueAssigneeService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmIssueAssignee, IIssueAssignee> assigneeEntityConverter,
            IChildrenObserver<IIssueAssignee> issueAssigneeChildrenObserver,
            IEntityIdGenerator<IIssueAssignee> issueAssigneeIdGenerator,
            IEntityCreatedListener<IIssueAssignee> issueAssigneeEntityCreatedListener) : base(
                businessContextManager,
                currentProjectContextProvider,
                nonCriticalServiceErrorTrackingService)
        {
            // All four collaborators are checked before any is stored, so a missing one fails at
            // construction rather than on first use.
            assigneeEntityConverter.AssertNotNull(nameof(assigneeEntityConverter));
            issueAssigneeChildrenObserver.AssertNotNull(nameof(issueAssigneeChildrenObserver));
            issueAssigneeIdGenerator.AssertNotNull(nameof(issueAssigneeIdGenerator));
            issueAssigneeEntityCreatedListener.AssertNotNull(nameof(issueAssigneeEntityCreatedListener));

            _assigneeEntityConverter = assigneeEntityConverter;
            _issueAssigneeChildrenObserver = issueAssigneeChildrenObserver;
            _issueAssigneeIdGenerator = issueAssigneeIdGenerator;
            _issueAssigneeEntityCreatedListener = issueAssigneeEntityCreatedListener;
        }

        public async Task<IIssueAssignee> GetCurrentAssigneeAsync(IIssue issue)
        {
            issue.AssertNotNull(nameof(issue));

            // The inner await yields the converted value from the Realm thread, and the outer
            // await waits for its ResolveAsync.
            return await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {

                // Ordering runs in memory after ToList. A record with no ReceivedDate counts as
                // MaxValue, so it ranks before every received one. For example, B (no
                // ReceivedDate) comes before A (received at 10:00), and two unreceived records are
                // ranked by the newer CreatedDate. An issue with no records yields null, which is
                // then passed to Convert.
                RealmIssueAssignee assignee = realm.All<RealmIssueAssignee>().Where(c => c.IssueId == issue.Id).ToList().OrderByDescending(c => c.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(c => c.CreatedDate).FirstOrDefault();

                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return _assigneeEntityConverter.Convert(assignee, conversionContext);
                }
            })).ResolveAsync();

        }

        /// <summary>
        /// Defer builds a separate pipeline for each subscriber. StartWith runs a query once at
        /// subscription, before any change is seen.
        /// </summary>
        public IObservable<IEnumerable<IIssueAssignee>> ObserveAssignees(IIssue issue)
        {
            return Observable
                .Defer(() =>
                    _issueAssigneeChildrenObserver
                        .ObserveChildrenOf(issue)
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                return realm
                                    .All<RealmIssueAssignee>()
                                    .Where(c => c.IssueId == issue.Id)
                                    .ToList()
                                    .Select(c => _assigneeEntityConverter.Convert(c, conversionContext))
                                    .ToList();
                            }
                        })
                        .ToObservable())
                        .Switch()
                        .Select(unresolvedAssignees => Task.WhenAll(unresolvedAssignees.Select(u => u.ResolveAsync())).ToObservable())
                        .Switch());
        }

        public async Task<IIssueAssignee> SetAssigneeAsync(IIssue issue, AssigneeUpdateInfo assigneeUpdateInfo)
        {
            issue.AssertNotNull(nameof(issue));

            IIssueAssignee result = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                RealmIssueAssignee realmeIssueAssignee = null;

                RealmTeam assignedTeam = null;

                // A null AssignedTeam leaves both Team and TeamId null on the new record.
                if (assigneeUpdateInfo.AssignedTeam != null)
                {
                    assignedTeam = realm.Get<RealmTeam>(assigneeUpdateInfo.AssignedTeam.Id);
                }

                // Every field and list of the new record is filled inside one write transaction.
                realm.Write(() =>
                {

                    // ReceivedDate is left unset, so GetCurrentAssigneeAsync ranks this record as
                    // current. NeedSync marks it as pending for sync.
                    realmeIssueAssignee = new RealmIssueAssignee()
                    {
                        Id = _issueAssigneeIdGenerator.NewId(),

                        IssueId = issue.Id,
                        Issue = realm.Find<RealmIssue>(issue.Id),

                        CreatedByUser = realm.Find<RealmUser>(this.CurrentUser.Id),
                        CreatedByUserId = this.CurrentUser.Id,

                        CreatedByTeam = realm.Find<RealmTeam>(this.CurrentTeam.Id),
                        CreatedByTeamId = this.CurrentTeam.Id,

                        CreatedDate = DateTimeOffset.Now,

                        NeedSync = true,

                        Team = assignedTeam,
                        TeamId = assignedTeam?.Id,
                    };

                    // A null AssignedUsers leaves both lists empty.
                    if (assigneeUpdateInfo.AssignedUsers != null)
                    {

                        // UserIds and Users are filled from the same sequence, so the ids and the
                        // objects stay in the same order.
                        realmeIssueAssignee.UserIds.AddRange(assigneeUpdateInfo.AssignedUsers.Select(u => u.Id));

                        realmeIssueAssignee.Users.AddRange(assigneeUpdateInfo.AssignedUsers.Select(u => u.Id).Select(id => realm.Get<RealmUser>(id)));

                    }

                    // With update false, the record is inserted as a new object rather than merged
                    // into an existing one with the same Id.
                    realm.Add(realmeIssueAssignee, false);
                });

                // Conversion happens after the write commits and while still on the Realm thread,
                // so the converter reads the stored record.
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return _assigneeEntityConverter.Convert(realmeIssueAssignee, conversionContext);
                }
            })).ResolveAsync();

            // The listener runs after ResolveAsync, on the awaiting context rather than the Realm
            // thread.
            _issueAssigneeEntityCreatedListener.EntityCreated(result);

            return result;
        }
    }
}
