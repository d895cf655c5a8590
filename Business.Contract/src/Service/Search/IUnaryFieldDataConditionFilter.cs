/*
 * Field data condition that only tests whether a field is empty or not.
 */
namespace Business.Contract.Service.Search
{
    public interface IUnaryFieldDataConditionFilter : IFieldDataConditionFilter
    {
        UnaryOperator UnaryOperator { get; }
    }
}
