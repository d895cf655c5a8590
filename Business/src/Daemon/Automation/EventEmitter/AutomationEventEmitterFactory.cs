/*
 * Chooses, for a rule trigger, one of four emitters injected at construction. Nothing is created
 * per call: every request for the same trigger returns the same emitter object, so callers that
 * ask repeatedly share whatever state that emitter keeps.
 */
using Business.Contract.Model.AutomationRule;
using Business.Daemon.Automation.EventEmitter.Contract;
using Common.Extension;
using System;

namespace Business.Daemon.Automation.EventEmitter
{
    internal class AutomationEventEmitterFactory : IAutomationEventEmitterFactory
    {
        private readonly IFormCreatedTypeAutomationEventEmitter _formCreatedEventEmitter;
        private readonly IFormStatusChangedTypeAutomationEventEmitter _formStatusChangedEventEmitter;
        private readonly IIssueCreatedTypeAutomationEventEmitter _issueCreatedEventEmitter;
        private readonly IIssueStatusChangedTypeAutomationEventEmitter _issueStatusChangedEventEmitter;

        /// <summary>
        /// All four emitters must be non-null. Each is checked before any field is set, so a null
        /// argument stops construction before the factory can hand out a null emitter.
        /// </summary>
        public AutomationEventEmitterFactory(IFormCreatedTypeAutomationEventEmitter formCreatedEventEmitter, IFormStatusChangedTypeAutomationEventEmitter formStatusChangedEventEmitter, IIssueCreatedTypeAutomationEventEmitter issueCreatedEventEmitter, IIssueStatusChangedTypeAutomationEventEmitter issueStatusChangedEventEmitter)
        {
            formCreatedEventEmitter.AssertNotNull(nameof(formCreatedEventEmitter));
            formStatusChangedEventEmitter.AssertNotNull(nameof(formStatusChangedEventEmitter));
            issueCreatedEventEmitter.AssertNotNull(nameof(issueCreatedEventEmitter));
            issueStatusChangedEventEmitter.AssertNotNull(nameof(issueStatusChangedEventEmitter));

            _formCreatedEventEmitter = formCreatedEventEmitter;
            _formStatusChangedEventEmitter = formStatusChangedEventEmitter;
            _issueCreatedEventEmitter = issueCreatedEventEmitter;
            _issueStatusChangedEventEmitter = issueStatusChangedEventEmitter;
        }

        /// <summary>
        /// Each of the four known trigger values maps to exactly one emitter. Any other value, such
        /// as an integer cast to the enum that has no member, reaches the default branch. That
        /// branch throws, and the message names the value.
        /// </summary>
        public IAutomationEventEmitter FromAutomationRuleTrigger(AutomationRuleTrigger trigger)
        {
            switch (trigger)
            {
                case AutomationRuleTrigger.FormCreated:
                    return _formCreatedEventEmitter;
                case AutomationRuleTrigger.FormStatusChanged:
                    return _formStatusChangedEventEmitter;
                case AutomationRuleTrigger.IssueCreated:
                    return _issueCreatedEventEmitter;
                case AutomationRuleTrigger.IssueStatusChanged:
                    return _issueStatusChangedEventEmitter;
                default:
                    throw new UnsupportedAutomationRuleTrigger($"Unsupported trigger [{trigger}].\n");
            }
        }
        
        /// <summary>
        /// The exception type is private, so code outside this class can catch it only as a general
        /// Exception.
        /// </summary>
        private class UnsupportedAutomationRuleTrigger : Exception
        {
            public UnsupportedAutomationRuleTrigger(string message) : base(message) { }
        }
    }
}
