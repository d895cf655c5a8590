/*
 * Turns each form that the injected creation observer reports into a form-created event argument.
 * The base class does the rest: it builds the stream lazily, applies the optional scheduler and
 * shares the stream.
 */
using Business.Contract.Model.Form;
using Business.Daemon.Automation.EntityCreationObserver;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Business.Daemon.Automation.EventEmitter
{
    internal class FormCreatedTypeAutomationEventEmitter : AbstractAutomationEventEmitter<FormCreatedTypeAutomationEventArgument>, IFormCreatedTypeAutomationEventEmitter
    {
        private readonly IEntityCreationObserver<IForm> _entityCreationObserver;

        public FormCreatedTypeAutomationEventEmitter(ILogger logger, IEntityCreationObserver<IForm> formEntityCreationObserver, IScheduler scheduler = null) : base(logger, scheduler)
        {
            formEntityCreationObserver.AssertNotNull(nameof(formEntityCreationObserver));
            _entityCreationObserver = formEntityCreationObserver;
        }

        /// <summary>
        /// Produces one argument for each reported form, with no filtering. An error from the
        /// creation observer passes through and ends the stream.
        /// </summary>
        protected override IObservable<FormCreatedTypeAutomationEventArgument> ObserveEvents()
        {
            return _entityCreationObserver.CreatedEntityObservable.Select(entity => new FormCreatedTypeAutomationEventArgument(entity));
        }
    }
}
