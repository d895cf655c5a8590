/*
 * Reads metadata from JSON in the context of an entity and returns an unresolved wrapper; ToJson
 * writes metadata back. The entity type parameter is contravariant.
 */
using Business.Model.EntityConverter;

namespace Business.Model.MetaDataConverter
{
    internal interface IMetaDataConverter<in TEntity, TMetaDataType>
    {
        IUnresolvedMetaData<TMetaDataType> FromJson(
            string     json,
            TEntity    entity,
            IConversionContext conversionContext = default
        );

        string ToJson(TMetaDataType meta);
    }
}
