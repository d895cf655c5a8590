/*
 * Declares the condition shapes for automation rules. Each extends IAutomationRuleCondition, and a
 * fallback shape carries a raw type string with its values. The file also lists the operators used
 * in issue-data expressions.
 */
using System;

namespace Business.Contract.Model.AutomationRule.Condition
{
    public interface IUnknownTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        String Type { get; }
        /// <summary>
        /// Value is a plain sequence, unlike the ISet members of the known condition kinds below,
        /// so nothing here stops it from holding duplicates.
        /// </summary>
        System.Collections.Generic.IEnumerable<String> Value { get; }
    }

    public interface IIssueProfileTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        System.Collections.Generic.ISet<String> IssueProfileIds { get; }
    }

    public interface IIssueStatusTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        System.Collections.Generic.ISet<String> IssueStatusTitles { get; }
    }

    public interface IIssueTemplateTypeAutomationRuleCondition : IAutomationRuleCondition
    {
        System.Collections.Generic.ISet<String> IssueTemplateCodes { get; }
    }

    public enum IssueDataExpressionOperator
    {
        /// <summary>
        /// Unknown is declared first, so it has value 0, which is also
        /// default(IssueDataExpressionOperator).
        /// </summary>
        Unknown,

        IsNotEmpty,

        IsEmpty,

        Contains,

        IsLessThan,

        IsLessThanOrEquals,

        Equals,

        IsGreaterThanOrEquals,

        IsGreaterThan
    }
}
