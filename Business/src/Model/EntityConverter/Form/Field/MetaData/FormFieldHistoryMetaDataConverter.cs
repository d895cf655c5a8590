/*
 * Serializes form field history metadata to JSON and back, choosing the typed converter for each
 * field's content type through the base class. The converter receives its typed converters by
 * constructor injection and maps a field history to its template content type. It hands one shared
 * serializer settings object to every content type. Those settings use
 * FormFieldHistoryMetaDataContractResolver, which camel-cases property names and leaves data input
 * info out of the output for manual, imported and API-request entries. Empty metadata is
 * serialized directly in ToJson; anything else goes through the base class's per-type path.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Model.JsonConverter.Common.Field.History.MetaData;
using Common.Extension;
using Common.JsonConverter;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Camel-cases every property name and, for the data input info property of metadata types,
    /// decides for each instance whether that property is written.
    /// </summary>
    internal class FormFieldHistoryMetaDataContractResolver : CamelCasePropertyNamesContractResolver
    {
        /// <inheritdoc />
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member,
            MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // The name comparison ignores case, so it matches the camel-cased dataInputInfo name
            // from the base resolver. The DeclaringType check limits the rule to types that
            // implement IFormFieldHistoryMetaData, which is also what makes the cast below hold.
            if(typeof(IFormFieldHistoryMetaData).IsAssignableFrom(property.DeclaringType) &&
                property.PropertyName.ToLowerInvariant() == nameof(IFormFieldHistoryMetaData.DataInputInfo).ToLowerInvariant())
                property.ShouldSerialize =
                    instance =>
                    {
                        IFormFieldHistoryMetaData meta = (IFormFieldHistoryMetaData) instance;

                        // A null info is skipped here, which also keeps the switch below from
                        // dereferencing null.
                        if(meta.DataInputInfo == null) return false;
                        switch(meta.DataInputInfo.DataInputType)
                        {
                            // Manual, Imported and ApiRequest entries are never written out.
                            // Every other input type, including any added to the enum later, is
                            // written.
                            case Business.Contract.Model.Common.Field.History.MetaData.DataInputType.Manual:
                            case Business.Contract.Model.Common.Field.History.MetaData.DataInputType.Imported:
                            case Business.Contract.Model.Common.Field.History.MetaData.DataInputType.ApiRequest:
                                return false;
                            default:
                                return true;
                        }
                    };

            return property;
        }
    }

    internal class FormFieldHistoryMetaDataConverter
        :
            BaseFieldHistoryMetaDataConverter<Business.Contract.Model.Form.Field.FormFieldTemplateContentType,
            IFormFieldHistory, Business.Contract.Model.Form.Field.MetaData.IFormFieldHistoryMetaData>,
            IFormFieldHistoryMetaDataConverter
    {
        /// <summary>
        /// One settings instance per converter, reused for every content type. The listed
        /// converters apply to any nested value of a matching type, and null properties are left
        /// out of the output.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new FormFieldHistoryMetaDataContractResolver(),
            Converters =
                new List<Newtonsoft.Json.JsonConverter>
                    {
                        new FileFormatTypeMimeStringJsonConverter(),
                        new LinkTypeJsonConverter(),
                        new LinkActionJsonConverter(),
                        new Business.Model.Converter.EnumConverter.Common.ImageSourceConverter()
                            .ToJsonConverter(),
                        new Business.Model.Converter.EnumConverter.Common.GeolocationCaptureStatusConverter()
                            .ToJsonConverter(),
                        new Business.Model.Converter.EnumConverter.Common.GeolocationCaptureSourceConverter()
                            .ToJsonConverter(),
                        new Business.Model.EnumConverter.Common.Field.History.MetaData.DataInputTypeEnumConverter()
                            .ToJsonConverter(),
                        new Business.Model.EnumConverter.Common.Field.History.MetaData.ScanningTypeEnumConverter()
                            .ToJsonConverter(),
                        new DataInputInfoJsonConverter(),
                        new ScanningInfoJsonConverter(),
                    },
            NullValueHandling = NullValueHandling.Ignore
        };

        public FormFieldHistoryMetaDataConverter(
            IEnumerable<ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory,
                Contract.Model.Form.Field.MetaData.IFormFieldHistoryMetaData>> converters)
                : base(converters)
        { }

        /// <inheritdoc />
        protected override FormFieldTemplateContentType GetFieldTemplateContentType(
            IFormFieldHistory fieldHistory)
        {
            // A null history yields Unknown instead of throwing. For example, a null fieldHistory
            // gives Unknown, while a history whose template ContentType is Image gives Image.
            return fieldHistory?.FormFieldTemplate.ContentType ?? FormFieldTemplateContentType.Unknown;
        }

        /// <inheritdoc />
        protected override JsonSerializerSettings GetJsonSerializerSettings(
            FormFieldTemplateContentType contentType)
        {
            // The contentType argument is ignored: every content type gets the same settings
            // object.
            return _jsonSerializerSettings;
        }

        public override string ToJson(FormFieldTemplateContentType fieldTemplateContentType,
            Contract.Model.Form.Field.MetaData.IFormFieldHistoryMetaData meta)
        {
            // The empty case is tested first, so an object implementing
            // IEmptyFormFieldHistoryMetaData is always written by this mapper, with only data
            // input and computation info, even if it also matches a typed interface.
            switch(meta)
            {
                case IEmptyFormFieldHistoryMetaData emptyMeta:
                    return JsonConvert.SerializeObject(new EmptyFormFieldHistoryMetaDataJsonMapper
                        {
                            DataInputInfo = emptyMeta.DataInputInfo,
                            ComputationInfo = emptyMeta.ComputationInfo,
                        },
                        GetJsonSerializerSettings(fieldTemplateContentType));
                default:
                    return base.ToJson(fieldTemplateContentType, meta);
            }
        }

        /// <summary>
        /// Adds no members to the computable base, so its JSON holds only the base properties,
        /// filtered by the contract resolver.
        /// </summary>
        private class EmptyFormFieldHistoryMetaDataJsonMapper :
            BaseComputableFieldHistoryMetaDataJsonMapper
        {}
    }
}
