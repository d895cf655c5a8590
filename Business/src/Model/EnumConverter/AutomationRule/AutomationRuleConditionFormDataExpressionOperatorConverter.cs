/*
 * Turns the operator strings of form-data conditions in automation rules into
 * FormDataExpressionOperator values with a case-sensitive switch.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    class AutomationRuleConditionFormDataExpressionOperatorConverter : AbstractEnumConverter<FormDataExpressionOperator>
    {
        /// <summary>
        /// Matching is exact, so "Equal" or "contains" do not match. Null or any unlisted string
        /// falls through to Unknown.
        /// </summary>
        public override FormDataExpressionOperator FromString(string value)
        {
            switch (value)
            {
                case "nonEmpty": return FormDataExpressionOperator.IsNotEmpty;
                case "empty": return FormDataExpressionOperator.IsEmpty;
                case "contain": return FormDataExpressionOperator.Contains;
                case "lessThan": return FormDataExpressionOperator.IsLessThan;
                case "lessThanOrEqual": return FormDataExpressionOperator.IsLessThanOrEquals;
                // The wire string "equal" maps to the member named Equals, not to an Is-prefixed
                // name like its neighbours.
                case "equal": return FormDataExpressionOperator.Equals;
                case "greaterThanOrEqual": return FormDataExpressionOperator.IsGreaterThanOrEquals;
                case "greaterThan": return FormDataExpressionOperator.IsGreaterThan;
            }
            return FormDataExpressionOperator.Unknown;
        }
    }
}
