/*
 * Turns each issue that the injected creation observer reports into an issue-created event
 * argument. The base class handles lazy construction, the optional scheduler and sharing among
 * subscribers.
 */
using Business.Contract.Model.Issue;
using Business.Daemon.Automation.EntityCreationObserver;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Business.Daemon.Automation.EventEmitter {
    internal class IssueCreatedTypeAutomationEventEmitter : AbstractAutomationEventEmitter<IssueCreatedTypeAutomationEventArgument>, IIssueCreatedTypeAutomationEventEmitter
    {
        private readonly IEntityCreationObserver<IIssue> _entityCreationObserver;

        public IssueCreatedTypeAutomationEventEmitter(ILogger logger, IEntityCreationObserver<IIssue> issueEntityCreationObserver, IScheduler scheduler = null) : base(logger, scheduler)
        {
            issueEntityCreationObserver.AssertNotNull(nameof(issueEntityCreationObserver));
            _entityCreationObserver = issueEntityCreationObserver;
        }

        /// <summary>
        /// Produces one argument for each reported issue, with no filtering or error handling. An
        /// error from the creation observer ends the stream.
        /// </summary>
        protected override IObservable<IssueCreatedTypeAutomationEventArgument> ObserveEvents()
        {
            return _entityCreationObserver.CreatedEntityObservable.Select(entity => new IssueCreatedTypeAutomationEventArgument(entity));
        }
    }
}
