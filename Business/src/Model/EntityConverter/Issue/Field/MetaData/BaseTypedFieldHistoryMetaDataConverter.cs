/*
 * Generic converter between one field type's history metadata and its JSON. Each subclass names
 * the content type it handles and supplies the two mapping steps. This base runs the serializer
 * and wraps the parsed results. FromJson goes through ConvertToFieldHistoryMetaData, and ToJson
 * serializes whatever ConvertToJsonMapper returns.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Model.MetaDataConverter;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseTypedFieldHistoryMetaDataConverter<TFieldHistoryMetaData> : ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData> where TFieldHistoryMetaData : IIssueFieldHistoryMetaData
    {
        public abstract IssueFieldTemplateContentType HandlingFieldContentType { get; }

        public IUnresolvedMetaData<IIssueFieldHistoryMetaData> FromJson(string json, JsonSerializerSettings jsonSerializerSettings, IConversionContext conversionContext = null)
        {
            TFieldHistoryMetaData metaData = this.ConvertToFieldHistoryMetaData(json, jsonSerializerSettings);
            // Nothing is left to look up, so the resolving task just returns the metadata that was
            // already parsed.
            return new UnresolvedMetaData<IIssueFieldHistoryMetaData>
            {
                MetaData = metaData,
                ResolvingTaskFactory = () => Task.FromResult((IIssueFieldHistoryMetaData)metaData)
            };
        }

        protected abstract object ConvertToJsonMapper(TFieldHistoryMetaData issueFieldHistoryMeta);

        protected abstract TFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings);

        /// <summary>
        /// Metadata of a different type is not rejected. It is written as an empty JSON object, {},
        /// so reading it back yields default values.
        /// </summary>
        public string ToJson(IIssueFieldHistoryMetaData issueFieldHistoryMeta, JsonSerializerSettings jsonSerializerSettings) =>
            JsonConvert.SerializeObject(issueFieldHistoryMeta is TFieldHistoryMetaData typedIssueFieldHistoryMeta ? this.ConvertToJsonMapper(typedIssueFieldHistoryMeta) : new { }, jsonSerializerSettings);
    }
}
