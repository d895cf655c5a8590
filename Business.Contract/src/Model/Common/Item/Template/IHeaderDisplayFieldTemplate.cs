/*
 * Base of all header display entries; FieldType tags which variant an entry is.
 */
namespace Business.Contract.Model.Common.Item.Template
{
    public interface IHeaderDisplayFieldTemplate : IEntity
    {
        HeaderDisplayFieldType FieldType { get; }
    }
}
