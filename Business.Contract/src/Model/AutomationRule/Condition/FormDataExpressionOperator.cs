/*
 * Operators for form data expressions; Unknown is the zero default, followed by emptiness,
 * containment, ordering and equality tests.
 */
namespace Business.Contract.Model.AutomationRule.Condition
{
    public enum FormDataExpressionOperator
    {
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
