/*
 * Updates the issue status projection when an issue status history entity is created.
 * EntityCreated hands the work to the thread pool. The job evaluates the issue's current status on
 * the project realm's thread, freezes the result so it can be read on the projection realm's
 * thread, and upserts one RealmIssueStatusProjection there.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Extension.Context;
using Business.Contract.Model.Issue.Status;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Projection.Status;
using EntitySynchronizer.Contract.Listener;
using Realms;
using System.Threading.Tasks;

namespace Business.Implementation.EntitySynchronizer.Listener.ItemStatus
{
    class IssueStatusProjectorEntityCreatedListener : IEntityCreatedListener<IIssueStatusHistory>
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IRealmIssueStatusEvaluator _realmIssueStatusEvaluator;

        public IssueStatusProjectorEntityCreatedListener(IProjectContextProvider projectContextProvider,
            IBusinessContextManager businessContextManager,
            IRealmIssueStatusEvaluator realmIssueStatusEvaluator)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            realmIssueStatusEvaluator.AssertNotNull(nameof(realmIssueStatusEvaluator));

            _projectContextProvider = projectContextProvider;
            _businessContextManager = businessContextManager;
            _realmIssueStatusEvaluator = realmIssueStatusEvaluator;
        }

        public void EntityCreated(IIssueStatusHistory entity)
        {
            async Task Create()
            {
                // The context is resolved when the job runs, not when EntityCreated is called.
                var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

                var newStatuses = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    // The history is looked up by id in this realm and followed to its issue, so
                    // the evaluator sees stored realm objects rather than the entity passed in.
                    var changedIssue = realm.Find<RealmIssueStatusHistory>(entity.Id).Issue;

                    var changedIssueStatus = _realmIssueStatusEvaluator.EvaluateStatus(changedIssue);

                    // Freeze gives a copy that can still be read after the await, on the
                    // projection realm's thread.
                    return new { IssueStatusHistory = changedIssueStatus.Freeze() };
                });

                await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    var issueStatusHistory = newStatuses.IssueStatusHistory;
                    var issueStatus = issueStatusHistory.IssueStatus;
                    var issue = issueStatusHistory?.Issue;

                    // The projection is written inside a write transaction, which Realm requires
                    // for Add.
                    realm.Write(() =>
                    {
                        // update: true overwrites an object with the same primary key instead of
                        // throwing.
                        realm.Add(new RealmIssueStatusProjection
                        {
                            IssueId = issue?.Id,
                            IssueStatusHistoryId = issueStatusHistory?.Id,
                            Id = issueStatus.Id,
                            IsDraft = issueStatus.IsDraft,
                            IsInitial = issueStatus.IsInitial,
                            IsPassed = issueStatus.IsPassed,
                            IsTerminal = issueStatus.IsTerminal,
                            Title = issueStatus.Title
                        }, update: true);
                    });
                });
            }

            // Fire-and-forget: the task is not awaited, so EntityCreated returns before the
            // projection is written.
            Task.Run(Create);
        }
    }
}
