/*
 * For each new form status history entity, reads the matching stored status record in the
 * project's realm and converts that record's form. It then emits an argument that pairs the form
 * with the history entity. Lookups run asynchronously, and their results keep arrival order. A
 * lookup that fails is logged and skipped, so one bad entity does not end the stream for other
 * subscribers.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Daemon.Automation.EntityCreationObserver;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;

namespace Business.Daemon.Automation.EventEmitter
{
    internal class FormStatusChangedTypeAutomationEventEmitter : AbstractAutomationEventEmitter<FormStatusChangedTypeAutomationEventArgument>, IFormStatusChangedTypeAutomationEventEmitter
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly Context.Project.IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
        private readonly IEntityCreationObserver<IFormStatusHistory> _entityCreationObserver;

        public FormStatusChangedTypeAutomationEventEmitter(ILogger logger, IBusinessContextManager businessContextManager, Context.Project.IProjectContextProvider projectContextProvider, IEntityConverter<RealmForm, IForm> formEntityConverter, IEntityCreationObserver<IFormStatusHistory> formStatusHistoryEntityCreationObserver, IScheduler scheduler = null) : base(logger, scheduler)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            formEntityConverter.AssertNotNull(nameof(formEntityConverter));
            formStatusHistoryEntityCreationObserver.AssertNotNull(nameof(formStatusHistoryEntityCreationObserver));
            
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _formEntityConverter = formEntityConverter;
            _entityCreationObserver = formStatusHistoryEntityCreationObserver;
        }

        protected override IObservable<FormStatusChangedTypeAutomationEventArgument> ObserveEvents()
        {
            // The async lambda yields one Task per entity. Concat then emits the result of every
            // task in arrival order, so no event is dropped when a new entity arrives before the
            // previous lookup finishes.
            return _entityCreationObserver.CreatedEntityObservable.Select(async entity =>
            {
                try
                {
                    IForm form = null;

                    // A fresh conversion context serves each lookup and is disposed once the realm
                    // call has finished, so no conversion state is carried from one entity to the
                    // next.
                    using (var conversionContext = ConversionContext.CreateNew())
                    {
                        // The record is read and converted inside the realm-thread callback. That
                        // callback assigns the captured form variable, which is then used after
                        // the await.
                        await _projectContextProvider.GetProjectContext(_businessContextManager).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                        {
                            // Realm's Find returns null when no record has this Id. Reading Form
                            // from that null throws, and the catch below turns the failure into a
                            // skipped event.
                            var realmFormStatus = realm.Find<RealmFormStatusHistory>(entity.Id);

                            // Result makes the callback wait until conversion has resolved, so
                            // form is already set when the awaited call returns.
                            form = _formEntityConverter.Convert(realmFormStatus.Form, conversionContext).ResolveAsync().Result;
                        });
                    }
                    
                    return new FormStatusChangedTypeAutomationEventArgument(form, entity);
                }
                catch (Exception ex)
                {
                    // Returning null instead of rethrowing keeps the stream from ending with an
                    // error. The Where after Concat removes these nulls.
                    Logger.Error($"[{GetType().Name}] Entity creation observed but failed to emit event.\n" + ex);
                    return null;
                }
            }).Concat().Where(x => x != null);
        }
    }
}
