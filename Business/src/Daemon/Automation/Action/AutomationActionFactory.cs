/*
 * Picks, for each automation rule action value, which of six injected delegates builds the
 * handler, and calls it with that value and a semaphore. The delegates come in through the
 * constructor, are checked, and are kept in read-only fields. FromAutomationRuleAction then routes
 * twelve enum values onto them with a switch. The factory keeps no other state. The semaphore is
 * handed on unchanged, so whether handlers share one is up to the caller.
 */
using System;
using System.Threading;
using Business.Contract.Model.AutomationRule;
using Business.Daemon.Automation.Action.Contract;
using Common.Extension;

namespace Business.Daemon.Automation.Action
{
    internal class AutomationActionFactory : IAutomationActionFactory
    {
        /// <summary>
        /// Each delegate takes the rule action value and a semaphore and returns one kind of
        /// handler. They are set once in the constructor and never reassigned.
        /// </summary>
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IAssignFormAutomationAction> _assignFormAutomationActionFactory;
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IChangeFormControllerAutomationAction> _changeFormControllerAutomationActionFactory;
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IEditFormAutomationAction> _editFormAutomationActionFactory;
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IAssignIssueAutomationAction> _assignIssueAutomationActionFactory;
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IChangeIssueControllerAutomationAction> _changeIssueControllerAutomationActionFactory;
        private readonly Func<AutomationRuleAction, SemaphoreSlim, IEditIssueAutomationAction> _editIssueAutomationActionFactory;

        public AutomationActionFactory(
            Func<AutomationRuleAction, SemaphoreSlim, IAssignFormAutomationAction> assignFormAutomationActionFactory,
            Func<AutomationRuleAction, SemaphoreSlim, IChangeFormControllerAutomationAction> changeFormControllerAutomationActionFactory,
            Func<AutomationRuleAction, SemaphoreSlim, IEditFormAutomationAction> editFormAutomationActionFactory,
            Func<AutomationRuleAction, SemaphoreSlim, IAssignIssueAutomationAction> assignIssueAutomationActionFactory,
            Func<AutomationRuleAction, SemaphoreSlim, IChangeIssueControllerAutomationAction> changeIssueControllerAutomationActionFactory,
            Func<AutomationRuleAction, SemaphoreSlim, IEditIssueAutomationAction> editIssueAutomationActionFactory
        )
        {
            // All six delegates go through AssertNotNull before any field is written, so
            // FromAutomationRuleAction can call the fields without null checks of its own.
            assignFormAutomationActionFactory.AssertNotNull(nameof(assignFormAutomationActionFactory));
            editFormAutomationActionFactory.AssertNotNull(nameof(editFormAutomationActionFactory));
            changeFormControllerAutomationActionFactory.AssertNotNull(nameof(changeFormControllerAutomationActionFactory));
            assignIssueAutomationActionFactory.AssertNotNull(nameof(assignIssueAutomationActionFactory));
            changeIssueControllerAutomationActionFactory.AssertNotNull(nameof(changeIssueControllerAutomationActionFactory));
            editIssueAutomationActionFactory.AssertNotNull(nameof(editIssueAutomationActionFactory));

            _assignFormAutomationActionFactory = assignFormAutomationActionFactory;
            _changeFormControllerAutomationActionFactory = changeFormControllerAutomationActionFactory;
            _editFormAutomationActionFactory = editFormAutomationActionFactory;
            _assignIssueAutomationActionFactory = assignIssueAutomationActionFactory;
            _changeIssueControllerAutomationActionFactory = changeIssueControllerAutomationActionFactory;
            _editIssueAutomationActionFactory = editIssueAutomationActionFactory;
        }

        /// <summary>
        /// Calls the matching delegate each time and returns whatever it builds. The factory itself
        /// neither waits on nor releases the semaphore. For example, AssignFormByFormField goes to
        /// the assign-form delegate, with AssignFormByFormField as its first argument.
        /// </summary>
        public IAutomationAction FromAutomationRuleAction(AutomationRuleAction action, SemaphoreSlim semaphore)
        {
            // Several actions share one handler factory, and the original action value is passed
            // through. This lets the handler tell apart, for example, which kind of assignee to
            // use.
            switch (action)
            {
                case AutomationRuleAction.AssignForm:
                case AutomationRuleAction.AssignFormByFormField:
                case AutomationRuleAction.AssignFormToController:
                    return _assignFormAutomationActionFactory(action, semaphore);
                case AutomationRuleAction.ChangeFormController:
                case AutomationRuleAction.ChangeFormControllerByFormField:
                    return _changeFormControllerAutomationActionFactory(action, semaphore);
                case AutomationRuleAction.EditForm:
                    return _editFormAutomationActionFactory(action, semaphore);
                case AutomationRuleAction.AssignIssue:
                case AutomationRuleAction.AssignIssueToController:
                case AutomationRuleAction.AssignIssueByIssueField:
                    return _assignIssueAutomationActionFactory(action, semaphore);
                case AutomationRuleAction.EditIssue:
                    return _editIssueAutomationActionFactory(action, semaphore);
                case AutomationRuleAction.ChangeIssueController:
                case AutomationRuleAction.ChangeIssueControllerByIssueField:
                    return _changeIssueControllerAutomationActionFactory(action, semaphore);
                // Any value not listed above throws here instead of returning null. This includes
                // an integer cast to the enum that has no named member.
                default:
                    throw new UnsupportedAutomationRuleAction();
            }
        }

        /// <summary>
        /// Private and without a message or inner exception, so code outside this class can only
        /// catch it as a plain Exception.
        /// </summary>
        private class UnsupportedAutomationRuleAction : Exception
        {
        }
    }
}
