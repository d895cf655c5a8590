/*
 * Routes field history metadata to and from JSON according to the field content type. Subclasses
 * supply two things: how a history entry reveals its content type, and which serializer settings
 * each type uses. A typed converter registered for that content type does the actual conversion.
 * The converters are indexed once at construction. Each public call looks up the converter and
 * settings for the type, then passes the JSON or the metadata through.
 */
using Business.Contract.Model.Common.Field.History;
using Business.Contract.Model.Common.Field.Template;
using Business.Model.MetaDataConverter;
using Common.Contract.Converter;
using Common.Extension;
using Newtonsoft.Json;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Business.Model.EntityConverter;
using System.Collections.Generic;

namespace Business.Implementation.Model.Field.History.MetaData
{
    internal abstract class BaseFieldHistoryMetaDataConverter<TFieldTemplateContentType, TFieldHistory, TFieldHistoryMetaData> where TFieldTemplateContentType : Enum
    {
        /// <summary>
        /// Holds one converter per content type, keyed by the converter's HandlingFieldContentType.
        /// </summary>
        private readonly IDictionary<TFieldTemplateContentType, ITypedFieldHistoryMetaDataConverter<TFieldTemplateContentType, TFieldHistory, TFieldHistoryMetaData>> _converters;

        protected BaseFieldHistoryMetaDataConverter(IEnumerable<ITypedFieldHistoryMetaDataConverter<TFieldTemplateContentType, TFieldHistory, TFieldHistoryMetaData>> converters)
        {
            converters.AssertNotNull(nameof(converters));

            // ToDictionary throws if two converters report the same content type, so duplicate
            // registrations fail at construction.
            _converters = converters.ToDictionary(e => e.HandlingFieldContentType, e => e);
        }

        protected abstract TFieldTemplateContentType GetFieldTemplateContentType(TFieldHistory fieldHistory);

        protected abstract JsonSerializerSettings GetJsonSerializerSettings(TFieldTemplateContentType fieldTemplateContentType);

        public IUnresolvedMetaData<TFieldHistoryMetaData> FromJson(
            string json,
            TFieldHistory fieldHistory,
            IConversionContext conversionContext = null
        )
        {
            // This overload learns the content type from the history entry itself; the overload
            // below takes it directly.
            var contentType = GetFieldTemplateContentType(fieldHistory);

            var converter = GetConverter(contentType);
            var jsonSerializerSettings = GetJsonSerializerSettings(contentType);

            return converter.FromJson(
                json,
                jsonSerializerSettings,
                conversionContext
            );
        }

        public IUnresolvedMetaData<TFieldHistoryMetaData> FromJson(
            string json,
            TFieldTemplateContentType fieldTemplateContentType,
            IConversionContext conversionContext = null
        )
        {
            var converter = GetConverter(fieldTemplateContentType);
            var jsonSerializerSettings = GetJsonSerializerSettings(fieldTemplateContentType);

            return converter.FromJson(
                json,
                jsonSerializerSettings,
                conversionContext
            );
        }

        /// <summary>
        /// Declared virtual, so subclasses can change how metadata is written.
        /// </summary>
        public virtual string ToJson(
            TFieldTemplateContentType fieldTemplateContentType,
            TFieldHistoryMetaData meta
        )
        {
            var converter = GetConverter(fieldTemplateContentType);
            var jsonSerializerSettings = GetJsonSerializerSettings(fieldTemplateContentType);

            return converter.ToJson(
                meta,
                jsonSerializerSettings
            );
        }

        private ITypedFieldHistoryMetaDataConverter<TFieldTemplateContentType, TFieldHistory, TFieldHistoryMetaData> GetConverter(
            TFieldTemplateContentType fieldContentType
        )
        {
            // A content type with no registered converter throws here rather than returning null.
            if (!_converters.TryGetValue(fieldContentType, out var converter))
            {
                throw new Exception($"No converter registered for field type: {fieldContentType}");
            }

            return converter;
        }
    }
}
