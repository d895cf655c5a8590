using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Model.MetaDataConverter;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseTypedFieldHistoryMetaDataConverter{T}" />
    /// </summary>
    internal abstract class BaseTypedFieldHistoryMetaDataConverter<TFieldHistoryMetaData>
        : ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory, IFormFieldHistoryMetaData>
        where TFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        /// <summary>
        /// Gets the HandlingFieldContentType
        /// </summary>
        public abstract FormFieldTemplateContentType HandlingFieldContentType { get; }

        /// <summary>
        /// The ConvertToJsonMapper
        /// </summary>
        /// <param name="formFieldHistoryMeta">The formFieldHistoryMeta <see cref="TFieldHistoryMetaData"/></param>
        /// <returns>The <see cref="object"/></returns>
        protected abstract object ConvertToJsonMapper(TFieldHistoryMetaData formFieldHistoryMeta);

        /// <summary>
        /// The ConvertToFieldHistoryMetaData
        /// </summary>
        /// <param name="json">The json <see cref="string"/></param>
        /// <param name="jsonSerializerSettings">The jsonSerializerSettings <see cref="JsonSerializerSettings"/></param>
        /// <returns>The <see cref="TFieldHistoryMetaData"/></returns>
        protected abstract TFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings);

        /// <summary>
        /// The FromJson
        /// </summary>
        /// <param name="json">The json <see cref="string"/></param>
        /// <param name="jsonSerializerSettings">The jsonSerializerSettings <see cref="JsonSerializerSettings"/></param>
        /// <param name="conversionContext">The conversionContext <see cref="IConversionContext"/></param>
        /// <returns>The <see cref="IUnresolvedMetaData{IFormFieldHistoryMetaData}"/></returns>
        public IUnresolvedMetaData<IFormFieldHistoryMetaData> FromJson(
            string json,
            JsonSerializerSettings jsonSerializerSettings,
            IConversionContext conversionContext = null)
        {
            // The deserializer's result is used as is and may be null when the JSON is "null".
            var metaData = ConvertToFieldHistoryMetaData(json, jsonSerializerSettings);

            // Nothing is left to resolve, so the factory hands back the already-built value in a
            // completed task.
            return new UnresolvedMetaData<IFormFieldHistoryMetaData>
            {
                MetaData = metaData,
                ResolvingTaskFactory = () => Task.FromResult((IFormFieldHistoryMetaData)metaData)
            };
        }

        /// <summary>
        /// The ToJson
        /// </summary>
        /// <param name="formFieldHistoryMeta">The formFieldHistoryMeta <see cref="IFormFieldHistoryMetaData"/></param>
        /// <param name="jsonSerializerSettings">The jsonSerializerSettings <see cref="JsonSerializerSettings"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string ToJson(IFormFieldHistoryMetaData formFieldHistoryMeta, JsonSerializerSettings jsonSerializerSettings)
        {
            // Input that is not of the handled type, including null, is serialized as an empty
            // object "{}" instead of raising an error. Reading that back gives a mapper with
            // default values, such as Manual input.
            object jsonMapper = formFieldHistoryMeta is TFieldHistoryMetaData formFieldHistoryMetaData
                ? ConvertToJsonMapper(formFieldHistoryMetaData)
                : new object();

            // The caller's settings apply to the mapper object, not to the input. The mapper's
            // JsonProperty names and null handling therefore decide the output shape.
            return JsonConvert.SerializeObject(jsonMapper, jsonSerializerSettings);
        }
    }
}
