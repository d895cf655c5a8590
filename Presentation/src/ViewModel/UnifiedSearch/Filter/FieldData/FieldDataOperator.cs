/*
 * Comparison operators a field-data filter can apply, from emptiness checks to containment.
 */
namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData
{
    public enum FieldDataOperator
    {
        Empty,
        NotEmpty,
        Equal,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Contain,
    }
}
