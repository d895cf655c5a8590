/*
 * Produces a live stream of one process's current virtual status: the status from its latest form
 * status history plus its significant form. ObserveLatestProcessStatus emits one evaluation as
 * soon as it is subscribed. That first evaluation reads the stored status projection when one
 * exists, and otherwise runs the status evaluator. After that, each change to the process's form
 * status history children triggers a full re-evaluation. Every evaluation runs on the project
 * realm thread and converts realm objects into unresolved entities there, and those entities are
 * resolved later on the thread pool. Switch at each stage drops an older pending task's result
 * once a newer one starts.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Model.Entity.Process;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Projection.Status;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Process
{
    internal partial class ProcessStatusService : AbstractProjectContextedService, IProcessStatusService
    {
        /// <summary>
        /// Emits whenever the form status histories under a process change; each emission triggers
        /// a full re-evaluation, and its payload is ignored.
        /// </summary>
        private readonly IChildrenObserver<IFormStatusHistory> _formStatusHistoryChildrenObserver;

        /// <summary>
        /// Computes the latest form status history and the significant form from a realm process.
        /// </summary>
        private readonly IRealmProcessStatusEvaluator _realmProcessStatusEvaluator;

        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;

        private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;

        public ProcessStatusService(IBusinessContextManager businessContextManager, ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService, IChildrenObserver<IFormStatusHistory> formStatusHistoryChildrenObserver,
            IRealmProcessStatusEvaluator realmProcessStatusEvaluator, IEntityConverter<RealmForm, IForm> formEntityConverter,
            IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            // All four dependencies are checked before any is stored, and the base class receives
            // the remaining three.
            formStatusHistoryChildrenObserver.AssertNotNull(nameof(formStatusHistoryChildrenObserver));
            realmProcessStatusEvaluator.AssertNotNull(nameof(realmProcessStatusEvaluator));
            formEntityConverter.AssertNotNull(nameof(formEntityConverter));
            formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));

            _formStatusHistoryChildrenObserver = formStatusHistoryChildrenObserver;
            _realmProcessStatusEvaluator = realmProcessStatusEvaluator;
            _formEntityConverter = formEntityConverter;
            _formStatusEntityConverter = formStatusEntityConverter;
        }


        /// <summary>
        /// Defer builds the whole pipeline per subscriber, so each subscription gets its own
        /// immediate evaluation and its own children subscription. A null status is emitted when
        /// the process has no form status history.
        /// </summary>
        public IObservable<IProcessVirtualStatus> ObserveLatestProcessStatus(IProcess process)
        {
            return Observable.Defer(() =>
            {
                // Each change is mapped to a task running on the realm thread; Switch keeps only
                // the newest task's result if changes arrive faster than evaluations finish.
                var formStatusHistoryChanges = _formStatusHistoryChildrenObserver.ObserveChildrenOf(process)
                    .Select(_ => CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<UnresolvedEntities?>(realm =>
                    {
                        // The process is looked up again by Id inside this realm, because realm
                        // objects are bound to the thread of the realm that produced them.
                        var realmProcess = realm.Find<RealmProcess>(process.Id);

                        var evaluation = _realmProcessStatusEvaluator.EvaluateStatus(realmProcess);

                        // A null history means the process has no status yet; null is passed
                        // downstream and later emitted as a null status.
                        if (evaluation.FormStatusHistory == null)
                        {
                            return null;
                        }

                        var realmLatestFormStatusHistory = evaluation.FormStatusHistory;
                        var realmSignificantForm = evaluation.SignificantForm;
                        var realmFormStatus = realmLatestFormStatusHistory.FormStatus;

                        // Both converters share one conversion context, which is disposed once the
                        // unresolved entities are built; their resolution happens afterwards,
                        // outside the realm thread.
                        using (var conversionContext = ConversionContext.CreateNew())
                        {
                            return new UnresolvedEntities
                            {
                                UnresolvedSignificantForm = realmSignificantForm != null ? _formEntityConverter.Convert(realmSignificantForm, conversionContext) : null,
                                UnresolvedFormStatus = _formStatusEntityConverter.Convert(realmFormStatus, conversionContext)
                            };
                        }
                    })
                    .ToObservable())
                    .Switch();

                // We start doing an evaluation immediately, without waiting for a change in the form status history
                return Observable.Return(Unit.Default).Select(_ => Task.Run(async () =>
                    {
                        // The projection lives in a separate projection realm; freezing it makes
                        // it readable from the project realm's thread in the next step.
                        var projection = await CurrentProjectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm => realm.Find<RealmProcessStatusProjection>(process.Id)?.Freeze());

                        return await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync<UnresolvedEntities?>(realm =>
                        {
                            VirtualProcessStatus evaluation;

                            if (projection != null)
                            {
                                var latestFormStatusHistory = realm.Find<RealmFormStatusHistory>(projection.FormStatusHistoryId);
                                // A null or empty SignificantFormId means there is no significant
                                // form: for "", ?.Length is 0, so Find is skipped and null is
                                // used.
                                var latestSignificantForm = projection.SignificantFormId?.Length > 0 ? realm.Find<RealmForm>(projection.SignificantFormId) : null;

                                // Builds the status straight from the projected ids, without
                                // running the evaluator.
                                evaluation = new VirtualProcessStatus(latestFormStatusHistory, latestSignificantForm);
                            }
                            else
                            {
                                // In case the previous projection entity has never been created, perform a full evaluation. This will happen, for example, when the app is opened, without ever opening a process detail screen
                                var realmProcess = realm.Find<RealmProcess>(process.Id);

                                evaluation = _realmProcessStatusEvaluator.EvaluateStatus(realmProcess);
                            }

                            // Same null handling as in the change path, so both sources emit the
                            // same shape of result.
                            if (evaluation.FormStatusHistory == null)
                            {
                                return null;
                            }

                            var realmLatestFormStatusHistory = evaluation.FormStatusHistory;
                            var realmSignificantForm = evaluation.SignificantForm;
                            var realmFormStatus = realmLatestFormStatusHistory.FormStatus;

                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                return new UnresolvedEntities
                                {
                                    UnresolvedSignificantForm = realmSignificantForm != null ? _formEntityConverter.Convert(realmSignificantForm, conversionContext) : null,
                                    UnresolvedFormStatus = _formStatusEntityConverter.Convert(realmFormStatus, conversionContext)
                                };
                            }
                        });
                    })
                    .ToObservable())
                    .Switch()
                    .Merge(formStatusHistoryChanges)
                    .Select(x => Task.Run(async () =>
                    {
                        // A null result from either source is passed through as a null status.
                        if (x == null)
                        {
                            return null;
                        }

                        // The significant form is resolved only when present, and before the form
                        // status.
                        var form = x.Value.UnresolvedSignificantForm != null ? await x.Value.UnresolvedSignificantForm.ResolveAsync() : null;

                        // The form status is always resolved, because a non-null result always
                        // carries one.
                        return new ProcessVirtualStatus(await x.Value.UnresolvedFormStatus.ResolveAsync(), form);
                    }))
                    .Switch();
            });
        }

        /// <summary>
        /// The converted, not yet resolved form status and significant form of one evaluation.
        /// </summary>
        private struct UnresolvedEntities
        {
            /// <summary>
            /// Null when the evaluation found no significant form.
            /// </summary>
            public IUnresolvedEntity<IForm> UnresolvedSignificantForm { get; set; }

            /// <summary>
            /// Always set whenever the struct is produced.
            /// </summary>
            public IUnresolvedEntity<IFormStatus> UnresolvedFormStatus { get; set; }
        }
    }
}
