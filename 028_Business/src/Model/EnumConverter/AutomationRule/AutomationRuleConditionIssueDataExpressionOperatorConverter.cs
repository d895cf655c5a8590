using Business.Contract.Model.AutomationRule.Condition;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    /// <summary>
    /// Converts the operator codes for issue data conditions.
    /// </summary>
    class AutomationRuleConditionIssueDataExpressionOperatorConverter : AbstractEnumConverter<IssueDataExpressionOperator>
    {
        public override IssueDataExpressionOperator FromString(string value)
        {
            // These codes mirror the form operator converter. Changes should be kept in step
            // across both.
            switch (value)
            {
                case "nonEmpty": return IssueDataExpressionOperator.NON_EMPTY;
                case "empty": return IssueDataExpressionOperator.EMPTY;
                case "contain": return IssueDataExpressionOperator.CONTAIN;
                case "lessThan": return IssueDataExpressionOperator.LESS_THAN;
                case "lessThanOrEqual": return IssueDataExpressionOperator.LESS_THAN_OR_EQUAL;
                case "equal": return IssueDataExpressionOperator.EQUAL;
                case "greaterThanOrEqual": return IssueDataExpressionOperator.GREATER_THAN_OR_EQUAL;
                case "greaterThan": return IssueDataExpressionOperator.GREATER_THAN;
            }
            // An unmatched operator code gives UNKNOWN.
            return IssueDataExpressionOperator.UNKNOWN;
        }
    }
}
