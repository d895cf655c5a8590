/*
 * Decides whether a rule condition holds for an event, synchronously or asynchronously. The
 * covariant condition type lets a specific evaluator stand in for a base-typed one.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Daemon.Automation.EventEmitter.EventArgument;

namespace Business.Daemon.Automation.RuleConditionEvaluator.Contract
{
    internal interface IAutomationRuleConditionEvaluator<out TCondition> : IDisposable
        where TCondition : IAutomationRuleCondition
    {
        bool Evaluate(AutomationEventArgument eventArg);

        Task<bool> EvaluateAsync(AutomationEventArgument eventArg);
    }
}
