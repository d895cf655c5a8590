/*
 * The top-level converter for issue field history metadata, built on the shared base converter
 * with the typed converters passed to its constructor. The content type is read from the history's
 * field template. Every content type gets the same serializer settings, which combine the contract
 * resolver that drops manual or unknown input info with enum and info converters, and which skip
 * null values. ToJson intercepts empty metadata and writes it through a local mapper that holds
 * only input and computation info. Every other case goes to the base.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Model.Converter.EnumConverter.Common;
using Business.Model.EnumConverter.Common.Field.History.MetaData;
using Business.Model.JsonConverter.Common.Field.History.MetaData;
using Common.Extension;
using Common.JsonConverter;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class IssueFieldHistoryMetaDataConverter : BaseFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>, IIssueFieldHistoryMetaDataConverter
    {
        /// <summary>
        /// One settings instance is shared by all calls and content types. Its converter list
        /// decides how file formats, links, image sources, geolocation fields, and input or
        /// scanning info and types appear in JSON.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new()
        {
            ContractResolver = new IssueFieldHistoryMetaDataContractResolver(),
            Converters = new List<Newtonsoft.Json.JsonConverter>
            {
                new FileFormatTypeMimeStringJsonConverter(),
                new LinkTypeJsonConverter(),
                new LinkActionJsonConverter(),
                new ImageSourceConverter().ToJsonConverter(),
                new GeolocationCaptureStatusConverter().ToJsonConverter(),
                new GeolocationCaptureSourceConverter().ToJsonConverter(),
                new DataInputTypeEnumConverter().ToJsonConverter(),
                new ScanningTypeEnumConverter().ToJsonConverter(),
                new DataInputInfoJsonConverter(),
                new ScanningInfoJsonConverter()
            },
            NullValueHandling = NullValueHandling.Ignore
        };

        public IssueFieldHistoryMetaDataConverter(IEnumerable<ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>> converters) : base(converters)
        {
        }

        protected override IssueFieldTemplateContentType GetFieldTemplateContentType(IIssueFieldHistory fieldHistory)
        {
            // A null history yields Unknown through the null-conditional operator and the ??
            // fallback.
            return fieldHistory?.IssueFieldTemplate.ContentType ?? IssueFieldTemplateContentType.Unknown;
        }

        /// <summary>
        /// The content type is ignored here and is kept only because the overridden signature
        /// requires it.
        /// </summary>
        protected override JsonSerializerSettings GetJsonSerializerSettings(IssueFieldTemplateContentType contentType)
        {
            return _jsonSerializerSettings;
        }

        public override string? ToJson(IssueFieldTemplateContentType fieldTemplateContentType, IIssueFieldHistoryMetaData? meta)
        {
            // Empty metadata is handled before delegating to the base. It is written through the
            // mapper below, which keeps only its input and computation info.
            if (meta is IEmptyIssueFieldHistoryMetaData emptyMeta)
            {
                return JsonConvert.SerializeObject(new EmptyIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = emptyMeta.DataInputInfo,
                    ComputationInfo = emptyMeta.ComputationInfo
                }, GetJsonSerializerSettings(fieldTemplateContentType));
            }

            // A null meta does not match the empty pattern, so it also goes to the base.
            return base.ToJson(fieldTemplateContentType, meta);
        }

        /// <summary>
        /// Adds nothing to the computable base mapper, so its JSON holds only the inherited
        /// properties.
        /// </summary>
        private class EmptyIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper
        {
            // No properties
        }
    }
}
