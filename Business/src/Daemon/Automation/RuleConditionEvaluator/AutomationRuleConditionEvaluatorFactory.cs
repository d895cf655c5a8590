/*
 * Picks a condition evaluator for a rule condition by testing the condition's runtime type against
 * eight condition interfaces: form and issue variants of data, profile, template and status. Each
 * interface has its own injected delegate, which receives the condition and returns an evaluator
 * typed to that interface. The result is then cast to the evaluator type the caller asked for. A
 * condition that matches none of the interfaces, or a null one, makes the call throw.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Daemon.Automation.RuleConditionEvaluator.Contract;
using Common.Extension;
using System;

namespace Business.Daemon.Automation.RuleConditionEvaluator
{
    internal class AutomationRuleConditionEvaluatorFactory : IAutomationRuleConditionEvaluatorFactory
    {
        /// <summary>
        /// These eight delegates are called on every request. Whether a call yields a new evaluator
        /// or a reused one depends on what each delegate does.
        /// </summary>
        private readonly Func<IFormDataTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormDataTypeAutomationRuleCondition>> _formDataTypeConditionEvaluatorFactory;
        private readonly Func<IFormProfileTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormProfileTypeAutomationRuleCondition>> _formProfileTypeConditionEvaluatorFactory;
        private readonly Func<IFormTemplateTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormTemplateTypeAutomationRuleCondition>> _formTemplateTypeConditionEvaluatorFactory;
        private readonly Func<IFormStatusTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormStatusTypeAutomationRuleCondition>> _formStatusTypeConditionEvaluatorFactory;
        private readonly Func<IIssueDataTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueDataTypeAutomationRuleCondition>> _issueDataTypeConditionEvaluatorFactory;
        private readonly Func<IIssueProfileTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueProfileTypeAutomationRuleCondition>> _issueProfileTypeConditionEvaluatorFactory;
        private readonly Func<IIssueTemplateTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueTemplateTypeAutomationRuleCondition>> _issueTemplateTypeConditionEvaluatorFactory;
        private readonly Func<IIssueStatusTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueStatusTypeAutomationRuleCondition>> _issueStatusTypeConditionEvaluatorFactory;

        /// <summary>
        /// Every delegate must be non-null. They are all checked before any field is assigned, so a
        /// null one stops construction rather than failing later during a lookup.
        /// </summary>
        public AutomationRuleConditionEvaluatorFactory(Func<IFormDataTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormDataTypeAutomationRuleCondition>> formDataTypeConditionEvaluatorFactory, Func<IFormProfileTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormProfileTypeAutomationRuleCondition>> formProfileTypeConditionEvaluatorFactory, Func<IFormTemplateTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormTemplateTypeAutomationRuleCondition>> formTemplateTypeConditionEvaluatorFactory, Func<IFormStatusTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IFormStatusTypeAutomationRuleCondition>> formStatusTypeConditionEvaluatorFactory, Func<IIssueDataTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueDataTypeAutomationRuleCondition>> issueDataTypeConditionEvaluatorFactory, Func<IIssueProfileTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueProfileTypeAutomationRuleCondition>> issueProfileTypeConditionEvaluatorFactory, Func<IIssueTemplateTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueTemplateTypeAutomationRuleCondition>> issueTemplateTypeConditionEvaluatorFactory, Func<IIssueStatusTypeAutomationRuleCondition, IAutomationRuleConditionEvaluator<IIssueStatusTypeAutomationRuleCondition>> issueStatusTypeConditionEvaluatorFactory)
        {
            formDataTypeConditionEvaluatorFactory.AssertNotNull(nameof(formDataTypeConditionEvaluatorFactory));
            formProfileTypeConditionEvaluatorFactory.AssertNotNull(nameof(formProfileTypeConditionEvaluatorFactory));
            formTemplateTypeConditionEvaluatorFactory.AssertNotNull(nameof(formTemplateTypeConditionEvaluatorFactory));
            formStatusTypeConditionEvaluatorFactory.AssertNotNull(nameof(formStatusTypeConditionEvaluatorFactory));
            issueDataTypeConditionEvaluatorFactory.AssertNotNull(nameof(issueDataTypeConditionEvaluatorFactory));
            issueProfileTypeConditionEvaluatorFactory.AssertNotNull(nameof(issueProfileTypeConditionEvaluatorFactory));
            issueTemplateTypeConditionEvaluatorFactory.AssertNotNull(nameof(issueTemplateTypeConditionEvaluatorFactory));
            issueStatusTypeConditionEvaluatorFactory.AssertNotNull(nameof(issueStatusTypeConditionEvaluatorFactory));

            _formDataTypeConditionEvaluatorFactory = formDataTypeConditionEvaluatorFactory;
            _formProfileTypeConditionEvaluatorFactory = formProfileTypeConditionEvaluatorFactory;
            _formTemplateTypeConditionEvaluatorFactory = formTemplateTypeConditionEvaluatorFactory;
            _formStatusTypeConditionEvaluatorFactory = formStatusTypeConditionEvaluatorFactory;
            _issueDataTypeConditionEvaluatorFactory = issueDataTypeConditionEvaluatorFactory;
            _issueProfileTypeConditionEvaluatorFactory = issueProfileTypeConditionEvaluatorFactory;
            _issueTemplateTypeConditionEvaluatorFactory = issueTemplateTypeConditionEvaluatorFactory;
            _issueStatusTypeConditionEvaluatorFactory = issueStatusTypeConditionEvaluatorFactory;
        }

        /// <summary>
        /// The switch tests the cases in order, and the first match wins. A condition object that
        /// implements several of these interfaces therefore goes to whichever is listed first. For
        /// example, an object implementing both the form data and the form status interface reaches
        /// the form data delegate. Type patterns never match null, so a null condition falls to the
        /// default branch.
        /// </summary>
        public IAutomationRuleConditionEvaluator<TCondition> FromAutomationRuleCondition<TCondition>(TCondition condition) where TCondition : IAutomationRuleCondition
        {
            switch (condition)
            {
                case IFormDataTypeAutomationRuleCondition formDataTypeAutomationRuleCondition:
                    // The cast always succeeds when TCondition is the matched interface itself.
                    // Take TCondition as IAutomationRuleCondition: an
                    // IFormDataTypeAutomationRuleCondition still matches here, but the cast then
                    // succeeds only if the returned evaluator's runtime type also counts as an
                    // evaluator of the base condition type. Otherwise it throws
                    // InvalidCastException.
                    return (IAutomationRuleConditionEvaluator<TCondition>) _formDataTypeConditionEvaluatorFactory(formDataTypeAutomationRuleCondition);
                case IFormProfileTypeAutomationRuleCondition formProfileTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _formProfileTypeConditionEvaluatorFactory(formProfileTypeAutomationRuleCondition);
                case IFormTemplateTypeAutomationRuleCondition formTemplateTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _formTemplateTypeConditionEvaluatorFactory(formTemplateTypeAutomationRuleCondition);
                case IFormStatusTypeAutomationRuleCondition formStatusTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _formStatusTypeConditionEvaluatorFactory(formStatusTypeAutomationRuleCondition);
                case IIssueDataTypeAutomationRuleCondition issueDataTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _issueDataTypeConditionEvaluatorFactory(issueDataTypeAutomationRuleCondition);
                case IIssueProfileTypeAutomationRuleCondition issueProfileTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _issueProfileTypeConditionEvaluatorFactory(issueProfileTypeAutomationRuleCondition);
                case IIssueTemplateTypeAutomationRuleCondition issueTemplateTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _issueTemplateTypeConditionEvaluatorFactory(issueTemplateTypeAutomationRuleCondition);
                case IIssueStatusTypeAutomationRuleCondition issueStatusTypeAutomationRuleCondition:
                    return (IAutomationRuleConditionEvaluator<TCondition>) _issueStatusTypeConditionEvaluatorFactory(issueStatusTypeAutomationRuleCondition);
                default:
                    // This is reached for null and for any condition type outside the eight listed
                    // interfaces. The exception carries no message.
                    throw new UnsupportedAutomationRuleCondition();
            }
        }

        /// <summary>
        /// Being private, this exception can be caught outside the class only as a general
        /// Exception.
        /// </summary>
        private class UnsupportedAutomationRuleCondition : Exception { }
    }
}
