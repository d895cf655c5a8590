/*
 * Unary field tests. Empty is the zero default.
 */
namespace Business.Contract.Service.Search
{
    public enum UnaryOperator
    {
        Empty,
        NotEmpty
    }
}
