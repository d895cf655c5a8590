/*
 * Keeps the status projection realm in step when a form status history entity is created.
 * EntityCreated starts an async job on the thread pool and returns at once. The job first
 * evaluates the current status of the changed form and of its process on the project realm's
 * thread, and freezes the results so they can be read on another thread. It then writes one form
 * status projection and one process status projection into the projection realm inside a single
 * write transaction.
 */
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Extension.Context;
using Business.Contract.Model.Form.FormStatus;
using Business.Service.ItemStatus;
using Common.Extension;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Projection.Status;
using EntitySynchronizer.Contract.Listener;
using Realms;
using System.Threading.Tasks;

namespace Business.Implementation.EntitySynchronizer.Listener.ItemStatus
{
    class FormAndProcessStatusProjectorEntityCreatedListener : IEntityCreatedListener<IFormStatusHistory>
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IRealmFormStatusEvaluator _realmFormStatusEvaluator;
        private readonly IRealmProcessStatusEvaluator _realmProcessStatusEvaluator;

        public FormAndProcessStatusProjectorEntityCreatedListener(IProjectContextProvider projectContextProvider,
            IBusinessContextManager businessContextManager,
            IRealmFormStatusEvaluator realmFormStatusEvaluator,
            IRealmProcessStatusEvaluator realmProcessStatusEvaluator)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            realmFormStatusEvaluator.AssertNotNull(nameof(realmFormStatusEvaluator));
            realmProcessStatusEvaluator.AssertNotNull(nameof(realmProcessStatusEvaluator));

            _projectContextProvider = projectContextProvider;
            _businessContextManager = businessContextManager;
            _realmFormStatusEvaluator = realmFormStatusEvaluator;
            _realmProcessStatusEvaluator = realmProcessStatusEvaluator;
        }

        public void EntityCreated(IFormStatusHistory entity)
        {
            async Task Create()
            {
                // The context is resolved inside the job, at the time it runs, from the business
                // context manager.
                var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

                var newStatuses = await projectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    // The history is looked up again by id in this realm, so the evaluators work
                    // on stored realm objects rather than on the entity passed in.
                    var changedForm = realm.Find<RealmFormStatusHistory>(entity.Id).Form;

                    var changedProcess = changedForm.Process;

                    var formStatus = _realmFormStatusEvaluator.EvaluateStatus(changedForm);

                    var processStatus = _realmProcessStatusEvaluator.EvaluateStatus(changedProcess);

                    // Frozen copies are returned because the next step runs on the projection
                    // realm's thread; the process result is rebuilt as a VirtualProcessStatus
                    // whose two parts are frozen separately, and either part may be null.
                    return (FormStatusHistory: formStatus.Freeze(),
                        VirtualProcessStatus:
                        new VirtualProcessStatus(processStatus.FormStatusHistory?.Freeze(),
                            processStatus.SignificantForm?.Freeze()));
                });

                await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    var formStatusHistory = newStatuses.FormStatusHistory;
                    var formStatus = formStatusHistory.FormStatus;
                    var form = formStatusHistory?.Form;
                    var process = form?.Process;

                    var realmProcessVirtualStatus = newStatuses.VirtualProcessStatus;
                    // The process projection's flags and Id come from the history chosen by the
                    // process evaluation, not from the form status above.
                    var realmProcessVitualFormStatus = realmProcessVirtualStatus.FormStatusHistory.FormStatus;

                    // Both projections are added in one transaction, so readers see either both
                    // updates or neither.
                    realm.Write(() =>
                    {
                        // update: true makes Add overwrite an existing object with the same
                        // primary key instead of failing.
                        realm.Add(new RealmFormStatusProjection
                        {
                            FormId = form?.Id,
                            FormStatusHistoryId = formStatusHistory?.Id,
                            ProcessId = form?.ProcessId,
                            Id = formStatus.Id,
                            IsDraft = formStatus.IsDraft,
                            IsInitial = formStatus.IsInitial,
                            IsPassed = formStatus.IsPassed,
                            IsTerminal = formStatus.IsTerminal,
                            Title = formStatus.Title
                        }, update: true);

                        // ProcessId comes from the form's process, while the status fields and
                        // SignificantFormId come from the process evaluation.
                        realm.Add(new RealmProcessStatusProjection
                        {
                            ProcessId = process?.Id,
                            FormStatusHistoryId = realmProcessVirtualStatus.FormStatusHistory?.Id,
                            SignificantFormId = realmProcessVirtualStatus.SignificantForm?.Id,
                            Id = realmProcessVitualFormStatus.Id,
                            IsDraft = realmProcessVitualFormStatus.IsDraft,
                            IsInitial = realmProcessVitualFormStatus.IsInitial,
                            IsPassed = realmProcessVitualFormStatus.IsPassed,
                            IsTerminal = realmProcessVitualFormStatus.IsTerminal,
                            Title = realmProcessVitualFormStatus.Title
                        }, update: true);
                    });
                });
            }

            // The returned task is not awaited, so EntityCreated returns before either realm is
            // touched.
            Task.Run(Create);
        }
    }
}
