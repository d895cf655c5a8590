/*
 * Base of field data conditions, naming the field a condition targets.
 */
using Business.Contract.Model.Common.Field;

namespace Business.Contract.Service.Search
{
    public interface IFieldDataConditionFilter
    {
        FieldIdentifier FieldIdentifier { get; }
    }
}
