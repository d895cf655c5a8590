/*
 * Builds an evaluator for a rule condition, typed by the condition's static type passed as
 * TCondition.
 */
using Business.Contract.Model.AutomationRule.Condition;

namespace Business.Daemon.Automation.RuleConditionEvaluator.Contract
{
    internal interface IAutomationRuleConditionEvaluatorFactory
    {
        IAutomationRuleConditionEvaluator<TCondition> FromAutomationRuleCondition<TCondition>(TCondition condition)
            where TCondition : IAutomationRuleCondition;
    }
}
