/*
 * Header display entry that refers to a field template, whose type is constrained to IEntity.
 */
namespace Business.Contract.Model.Common.Item.Template
{
    public interface IFieldHeaderDisplayFieldTemplate<TFieldTemplate> : IHeaderDisplayFieldTemplate where TFieldTemplate : IEntity
    {
        TFieldTemplate FieldTemplate { get; }
    }
}
