/*
 * Tracks which team controls an issue by adding a new RealmIssueController record for each change,
 * rather than editing an existing record. The current controller is the top record after sorting:
 * unsynced local records with a null ReceivedDate come first, then the latest ReceivedDate, with
 * CreatedDate breaking ties. Reads and writes run on the project's Realm thread, convert records
 * there and resolve them afterwards. SetControllerAsync notifies the created listener only when it
 * actually wrote a record, and ObserveControllers reloads the whole list whenever the issue's
 * controller children change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Service.Issue;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Issue
{
    internal class IssueControllerService : AbstractProjectContextedService, IIssueControllerService
    {
        private readonly IEntityConverter<RealmIssueController, IIssueController> _controllerEntityConverter;
        private readonly IChildrenObserver<IIssueController> _issueControllerChildrenObserver;
        private readonly IEntityIdGenerator<IIssueController> _issueControllerIdGenerator;
        private readonly IEntityCreatedListener<IIssueController> _issueConrollerEntityCreatedListener;

        public IssueControllerService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmIssueController, IIssueController> controllerEntityConverter,
            IChildrenObserver<IIssueController> issueControllerChildrenObserver,
            IEntityIdGenerator<IIssueController> issueControllerIdGenerator,
            IEntityCreatedListener<IIssueController> issueConrollerEntityCreatedListener)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            controllerEntityConverter.AssertNotNull(nameof(controllerEntityConverter));
            issueControllerChildrenObserver.AssertNotNull(nameof(issueControllerChildrenObserver));
            issueControllerIdGenerator.AssertNotNull(nameof(issueControllerIdGenerator));
            issueConrollerEntityCreatedListener.AssertNotNull(nameof(issueConrollerEntityCreatedListener));

            _controllerEntityConverter = controllerEntityConverter;
            _issueControllerChildrenObserver = issueControllerChildrenObserver;
            _issueControllerIdGenerator = issueControllerIdGenerator;
            _issueConrollerEntityCreatedListener = issueConrollerEntityCreatedListener;
        }

        /// <summary>
        /// Returns null without resolving anything when the issue has no controller records.
        /// </summary>
        public async Task<IIssueController> GetCurrentControllerAsync(IIssue issue)
        {
            issue.AssertNotNull(nameof(issue));

            var currentController = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                realm =>
                {
                    var realmCurrentController = GetCurrentRealmController(realm, issue.Id);
                    if (realmCurrentController == null)
                    {
                        return null;
                    }

                    using var conversionContext = ConversionContext.CreateNew();
                    return _controllerEntityConverter.Convert(realmCurrentController, conversionContext);
                });

                // ResolveAsync is called only on a non-null result, so the absence of a controller
                // passes straight through as null.
                return currentController == null ? null : await currentController.ResolveAsync();
        }

        /// <summary>
        /// Defer builds the children subscription and the query separately for each subscriber at
        /// subscribe time. Both Switch calls drop a pending query or resolve batch once a newer
        /// change arrives. For example, two quick child events produce only the list from the
        /// second query if the first has not finished.
        /// </summary>
        public IObservable<IEnumerable<IIssueController>> ObserveControllers(IIssue issue)
        {
            return Observable.Defer(() =>
                    _issueControllerChildrenObserver.ObserveChildrenOf<IIssue>(issue)
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            // The trailing ToList forces every conversion to run before the using
                            // block disposes the shared context. Without it, the lazy Select would
                            // convert after the context was gone.
                            using var conversionContext = ConversionContext.CreateNew();
                            return realm.All<RealmIssueController>()
                                .Where(c => c.IssueId == issue.Id)
                                .ToList()
                                .Select(h => _controllerEntityConverter.Convert(h, conversionContext)).ToList();
                        }).ToObservable())
                        .Switch()
                        .Select(unresolvedControllers =>
                            Task.WhenAll(unresolvedControllers.Select(u => u.ResolveAsync())).ToObservable()))
                .Switch();
        }

        /// <summary>
        /// If the team already controls the issue, the current record is returned with no write and
        /// no event. Otherwise a new record is added and older records remain.
        /// </summary>
        public async Task<IIssueController> SetControllerAsync(IIssue issue, ITeam controllingTeam)
        {
            issue.AssertNotNull(nameof(issue));
            controllingTeam.AssertNotNull(nameof(controllingTeam));

            var queriedController = await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                realm =>
                {
                    using var conversionContext = ConversionContext.CreateNew();
                    var currentRealmController = GetCurrentRealmController(realm, issue.Id);
                    // With no current record, the team's id is compared against null, so a new
                    // record is written.
                    if (controllingTeam.Id == currentRealmController?.TeamId)
                    {
                        return (_controllerEntityConverter.Convert(currentRealmController, conversionContext), false);
                    }

                    // The variable is declared outside Write because the lambda assigns it and it
                    // is converted after the transaction commits.
                    RealmIssueController newRealmController = null;

                    realm.Write(() =>
                    {
                        newRealmController = new RealmIssueController
                        {
                            Id = _issueControllerIdGenerator.NewId(),
                            IssueId = issue.Id,
                            Issue = realm.Find<RealmIssue>(issue.Id),
                            CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
                            CreatedByUserId = CurrentUser.Id,
                            CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
                            CreatedByTeamId = CurrentTeam.Id,
                            CreatedDate = DateTimeOffset.Now,
                            NeedSync = true,
                            Team = realm.Find<RealmTeam>(controllingTeam.Id),
                            TeamId = controllingTeam.Id,
                        };

                        realm.Add(newRealmController);
                    });

                    // The boolean tells the caller that a record was created, which is what gates
                    // the created notification.
                    return (_controllerEntityConverter.Convert(newRealmController, conversionContext), true);
                });

            var (unresolvedController, isNewController) = queriedController;
            var controller = await unresolvedController.ResolveAsync();

            if (isNewController)
            {
                _issueConrollerEntityCreatedListener.EntityCreated(controller);
            }

            return controller;
        }

        /// <summary>
        /// Ordering runs in memory over the materialized list. For example, records received at
        /// 10:00 and 11:00 plus one unsynced record sort as unsynced first, then 11:00, then 10:00.
        /// </summary>
        private RealmIssueController GetCurrentRealmController(Realm realm, string issueId)
        {
            return realm.All<RealmIssueController>()
                .Where(c => c.IssueId == issueId)
                .ToList()
                .OrderByDescending(c =>
                    c.ReceivedDate ?? DateTimeOffset.MaxValue) // Null received date means it's local and hasn't been synced.
                .ThenByDescending(c => c.CreatedDate)
                .FirstOrDefault();
        }
    }
}
