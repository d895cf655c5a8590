using Business.Contract.Model.AutomationRule.Condition;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.AutomationRule
{
    /// <summary>
    /// Converts the operator codes for form data conditions.
    /// </summary>
    class AutomationRuleConditionFormDataExpressionOperatorConverter : AbstractEnumConverter<FormDataExpressionOperator>
    {
        public override FormDataExpressionOperator FromString(string value)
        {
            // The same eight codes as the issue operator converter, but they map to
            // FormDataExpressionOperator.
            switch (value)
            {
                case "nonEmpty": return FormDataExpressionOperator.NON_EMPTY;
                case "empty": return FormDataExpressionOperator.EMPTY;
                case "contain": return FormDataExpressionOperator.CONTAIN;
                case "lessThan": return FormDataExpressionOperator.LESS_THAN;
                case "lessThanOrEqual": return FormDataExpressionOperator.LESS_THAN_OR_EQUAL;
                case "equal": return FormDataExpressionOperator.EQUAL;
                case "greaterThanOrEqual": return FormDataExpressionOperator.GREATER_THAN_OR_EQUAL;
                case "greaterThan": return FormDataExpressionOperator.GREATER_THAN;
            }
            // Codes that are not listed, such as "notEqual", give UNKNOWN.
            return FormDataExpressionOperator.UNKNOWN;
        }
    }
}
