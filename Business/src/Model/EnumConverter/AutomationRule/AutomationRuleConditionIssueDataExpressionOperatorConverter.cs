/*
 * Accepts the same eight operator strings as the form-data operator converter, but yields
 * IssueDataExpressionOperator values for issue-data conditions.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    class AutomationRuleConditionIssueDataExpressionOperatorConverter : AbstractEnumConverter<IssueDataExpressionOperator>
    {
        /// <summary>
        /// The match is case-sensitive, so "Contain" or "EQUAL" do not match. Null or any string
        /// not listed returns Unknown rather than throwing.
        /// </summary>
        public override IssueDataExpressionOperator FromString(string value)
        {
            switch (value)
            {
                case "nonEmpty": return IssueDataExpressionOperator.IsNotEmpty;
                case "empty": return IssueDataExpressionOperator.IsEmpty;
                case "contain": return IssueDataExpressionOperator.Contains;
                case "lessThan": return IssueDataExpressionOperator.IsLessThan;
                case "lessThanOrEqual": return IssueDataExpressionOperator.IsLessThanOrEquals;
                // The wire string "equal" maps to the member named Equals, not to an Is-prefixed
                // name.
                case "equal": return IssueDataExpressionOperator.Equals;
                case "greaterThanOrEqual": return IssueDataExpressionOperator.IsGreaterThanOrEquals;
                case "greaterThan": return IssueDataExpressionOperator.IsGreaterThan;
            }
            return IssueDataExpressionOperator.Unknown;
        }
    }
}
