/*
 * Tracks which team controls a process, storing each assignment as a RealmProcessController record
 * in the current project's Realm. Changing the controller adds a new record rather than editing
 * the old one, and GetCurrentRealmController picks the current one by date ordering. Realm queries
 * and entity conversion run inside ExecuteInRealmThreadAsync, and the returned unresolved entities
 * are resolved afterwards outside that call. ObserveControllers re-queries on every child-change
 * notification, and SetControllerAsync notifies the created-entity listener only when it actually
 * wrote a new record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Service.Process;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Process
{
    internal class
        ProcessControllerService : AbstractProjectContextedService, IProcessControllerService
    {
        private readonly IEntityConverter<
            RealmProcessController, IProcessController> _controllerEntityConverter;
        private readonly IChildrenObserver<IProcessController> _processControllerChildrenObserver;
        private readonly IEntityIdGenerator<IProcessController>
            _processControllerIdGenerator;
        private readonly IEntityCreatedListener<IProcessController>
            _processConrollerEntityCreatedListener;

        public ProcessControllerService(
            IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmProcessController, IProcessController>
                controllerEntityConverter,
            IChildrenObserver<IProcessController> processControllerChildrenObserver,
            IEntityIdGenerator<IProcessController> processControllerIdGenerator,
            IEntityCreatedListener<IProcessController> processConrollerEntityCreatedListener)
            : base(businessContextManager, currentProjectContextProvider,
                nonCriticalServiceErrorTrackingService)
        {
            controllerEntityConverter.AssertNotNull(nameof(controllerEntityConverter));
            processControllerChildrenObserver.AssertNotNull(nameof(processControllerChildrenObserver));
            processControllerIdGenerator.AssertNotNull(nameof(processControllerIdGenerator));
            processConrollerEntityCreatedListener.AssertNotNull(nameof(processConrollerEntityCreatedListener));

            _controllerEntityConverter = controllerEntityConverter;
            _processControllerChildrenObserver = processControllerChildrenObserver;
            _processControllerIdGenerator = processControllerIdGenerator;
            _processConrollerEntityCreatedListener = processConrollerEntityCreatedListener;
        }

        /// <summary>
        /// Returns null when the process has no controller record; otherwise the record is
        /// converted on the Realm thread and resolved after leaving it.
        /// </summary>
        public async Task<IProcessController> GetCurrentControllerAsync(IProcess process)
        {
            process.AssertNotNull(nameof(process));

            var processController =
                await CurrentProjectContext.ProjectRealmService
                    .ExecuteInRealmThreadAsync
                        <IUnresolvedEntity<IProcessController>>(realm =>
                            {
                                var realmProcessController = GetCurrentRealmController(realm, process.Id);

                                if (realmProcessController == null)
                                {
                                    return null;
                                }

                                using (var context = ConversionContext.CreateNew())
                                {
                                    return _controllerEntityConverter
                                        .Convert(realmProcessController, context);
                                }
                            }
                        );

            if (processController == null)
            {
                return null;
            }

            return await processController.ResolveAsync();

        }

        /// <summary>
        /// Emits the full list of controllers for the process once on subscription and again on
        /// each child-change notification. Each notification triggers a fresh query. Switch drops
        /// the result of an earlier query or resolution still in flight, so only results for the
        /// latest notification are emitted.
        /// </summary>
        public IObservable<IEnumerable<IProcessController>> ObserveControllers(IProcess process)
        {
            return Observable.Defer(() =>
            {
                return _processControllerChildrenObserver
                    .ObserveChildrenOf(process)
                    .Select(_ => System.Reactive.Unit.Default)
                    .StartWith(new[] { System.Reactive.Unit.Default })
                    .Select(_ =>
                        CurrentProjectContext.ProjectRealmService
                            .ExecuteInRealmThreadAsync(realm =>
                            {
                                // The conversion context is disposed when the callback returns, so
                                // the inner ToList forces every Convert call to happen while the
                                // context is still open.
                                using (var conversionContext = ConversionContext.CreateNew())
                                {
                                    return realm.All<RealmProcessController>()
                                                .Where(c => c.ProcessId == process.Id)
                                                .ToList()
                                                .Select(h =>
                                                    _controllerEntityConverter.Convert(h, conversionContext))
                                                .ToList();
                                }
                            })
                            .ToObservable()
                    )
                    .Switch()
                    .Select(unresolvedControllers =>
                        Task.WhenAll(unresolvedControllers.Select(u => u.ResolveAsync())).ToObservable())
                    .Switch();
            });
        }

        /// <summary>
        /// Returns the existing controller unchanged when the team already controls the process.
        /// Otherwise it adds a new record flagged for sync and leaves earlier records in place.
        /// </summary>
        public async Task<IProcessController> SetControllerAsync(
            IProcess process, ITeam controllingTeam)
        {
            process.AssertNotNull(nameof(process));
            controllingTeam.AssertNotNull(nameof(controllingTeam));

            var (unresovledController, isNewController) =
                await CurrentProjectContext.ProjectRealmService
                    .ExecuteInRealmThreadAsync(
                        realm =>
                        {
                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                var currentProcessController = GetCurrentRealmController(realm, process.Id);

                                // When the process has no controller yet, currentProcessController
                                // is null, the comparison is false, and a new record is created.
                                if (controllingTeam.Id == currentProcessController?.TeamId)
                                {
                                    return (_controllerEntityConverter
                                        .Convert(currentProcessController, conversionContext), false);
                                }

                                // Declared outside the write transaction so the record created
                                // inside it can be converted and returned after the transaction
                                // completes.
                                RealmProcessController newProcessController = null;

                                realm.Write(() =>
                                {
                                    newProcessController =
                                        new RealmProcessController
                                        {
                                            Id = _processControllerIdGenerator.NewId(),
                                            ProcessId = process.Id,
                                            Process = realm.Find<RealmProcess>(process.Id),
                                            CreatedByUser =
                                                realm.Find<RealmUser>(CurrentUser.Id),
                                            CreatedByUserId = CurrentUser.Id,
                                            CreatedByTeam =
                                                realm.Find<RealmTeam>(CurrentTeam.Id),
                                            CreatedByTeamId = CurrentTeam.Id,
                                            CreatedDate = System.DateTimeOffset.Now,
                                            NeedSync = true,
                                            Team =
                                                realm.Find<RealmTeam>(controllingTeam.Id),
                                            TeamId = controllingTeam.Id
                                        };

                                    // The new record has no ReceivedDate, which ranks it ahead of
                                    // any received record in GetCurrentRealmController. This makes
                                    // it the current controller.
                                    realm.Add(newProcessController);
                                });

                                return (_controllerEntityConverter
                                    .Convert(newProcessController, conversionContext), true);
                            }
                        }
                    );

            // Resolution and the listener call happen after the Realm-thread callback returns, so
            // EntityCreated receives the resolved entity.
            var processController = await unresovledController.ResolveAsync();

            if (isNewController)
            {
                _processConrollerEntityCreatedListener.EntityCreated(processController);
            }

            return processController;
        }

        /// <summary>
        /// The ToList step loads all matching records into memory, so the ordering and the
        /// null-coalescing key below run as ordinary LINQ rather than as a Realm query. A missing
        /// ReceivedDate counts as the latest possible date, so records not yet received rank first;
        /// ties, including several such records, fall back to the newest CreatedDate. Returns null
        /// when the process has no records.
        /// </summary>
        private RealmProcessController GetCurrentRealmController(Realm realm, string processId)
        {
            return realm.All<RealmProcessController>()
                .Where(c => c.ProcessId == processId)
                .ToList()
                .OrderByDescending(c => c.ReceivedDate ?? System.DateTimeOffset.MaxValue)
                .ThenByDescending(c => c.CreatedDate)
                .FirstOrDefault();
        }
    }
}
