/*
 * Recomputes the percentage complete of issues whose field history gains new entries.
 * EntityCreated only pushes the new history entry's Id into a subject. Rx Buffer collects those
 * Ids into 500 ms windows and passes each window to EvaluatePercentageCompleteAsync. That method
 * runs a background task which finds the stored histories in the project realm and reduces them to
 * one domain issue per issue Id. It then evaluates those issues concurrently through the lazily
 * resolved service, logging any failure instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Service.ItemPercentageComplete;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Query;
using EntitySynchronizer.Contract.Listener;
using Realms;

namespace Business.Implementation.EntitySynchronizer.Listener.PercentageComplete
{
    internal class IssueFieldHistoryPercentageCompleteProjectorEntityCreatedListener : IEntityCreatedListener<IIssueFieldHistory>
    {
        private readonly ILogger _logger;
        private readonly Lazy<IInternalItemPercentageCompleteService<IIssue>> _lazyInternalItemPercentageCompleteService;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;

        /// <summary>
        /// Fed by EntityCreated; the buffer subscription set up in the constructor is its only
        /// consumer.
        /// </summary>
        private ISubject<string> _issueFieldHistorySubject;

        public IssueFieldHistoryPercentageCompleteProjectorEntityCreatedListener(ILogger logger,
            Lazy<IInternalItemPercentageCompleteService<IIssue>> lazyInternalItemPercentageCompleteService,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmIssue, IIssue> issueEntityConverter)
        {
            logger.AssertNotNull(nameof(logger));
            lazyInternalItemPercentageCompleteService.AssertNotNull(nameof(lazyInternalItemPercentageCompleteService));
            issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));

            _logger = logger;
            _lazyInternalItemPercentageCompleteService = lazyInternalItemPercentageCompleteService;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _issueEntityConverter = issueEntityConverter;

            _issueFieldHistorySubject = new Subject<string>();
            // Buffer emits on every 500 ms tick even when nothing arrived, so the handler also
            // receives empty windows; three histories created within one tick arrive as one list
            // of three Ids.
            _issueFieldHistorySubject.Buffer(TimeSpan.FromMilliseconds(500))
                .Subscribe(EvaluatePercentageCompleteAsync);
        }

        public void EntityCreated(IIssueFieldHistory entity)
        {
            // Only the Id is kept; the entry is read again from the realm when the window closes,
            // so this call returns at once.
            _issueFieldHistorySubject.OnNext(entity.Id);
        }

        private void EvaluatePercentageCompleteAsync(IEnumerable<string> issueFieldIds)
        {
            // Skips the empty windows produced on idle ticks, so no task starts and no project
            // context is fetched.
            if (!issueFieldIds.Any())
            {
                return;
            }

            // Not awaited, so the buffer callback returns immediately and the next window is not
            // held up by this evaluation.
            Task.Run(async () =>
            {
                try
                {
                    // Fetched inside the task for each window, so each batch uses the project
                    // context current when it runs.
                    var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
                    var ids = issueFieldIds.Distinct();
                    var issues = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // Histories of the same issue collapse to that issue: Ids h1 and h2 on
                        // issue X plus h3 on issue Y yield X and Y, so X is evaluated once. Ids
                        // with no stored history match nothing.
                        List<RealmIssue> realmIssues = Enumerable.DistinctBy(new ExtendedRealmQuery<RealmIssueFieldHistory>(realm)
                            .Where(h => ids.Contains(h.Id))
                            .ToList()
                            .Select(h => h.Issue), f => f.Id)
                            .ToList();

                        // Convert this curtain realm entity to entity in domain model.
                        List<IIssue> issueModels = new List<IIssue>();
                        // One conversion context is shared by every issue in the batch and
                        // disposed after all are converted; each result is waited on inside the
                        // realm callback, so only domain models leave the realm thread.
                        using (ConversionContext conversionContext = ConversionContext.CreateNew())
                        {
                            foreach (RealmIssue issue in realmIssues)
                            {
                                issueModels.Add(_issueEntityConverter.Convert(issue, conversionContext).ResolveAsync().Result);
                            }
                        }
                        return issueModels;
                    });

                    var evaluationOption = new EvaluationOptions() { UseCache = false, CacheEvaluatedValue = true, NotifyPercentageCompleteChanged = true };
                    // All evaluations start together; if any fails, the awaited WhenAll throws
                    // into the catch below. The Lazy service is first resolved on the first window
                    // that reaches this line.
                    await Task.WhenAll(issues.Select(f => _lazyInternalItemPercentageCompleteService.Value.EvaluatePercentageCompleteAsync(f, evaluationOption)));
                }
                catch (Exception e)
                {
                    // Errors are logged and not rethrown, so later windows are still processed.
                    _logger.Error(e);
                }

            });
        }
    }
}
