/*
 * Converts field history metadata between JSON and objects for one field template content type,
 * which must be an enum. FromJson does not give the metadata directly: it returns an unresolved
 * wrapper around it. Both directions take Json.NET serializer settings from the caller.
 */
using System;
using Business.Model.EntityConverter;
using Business.Model.MetaDataConverter;
using Newtonsoft.Json;

namespace Business.Implementation.Model.Field.History.MetaData
{
    internal interface
        ITypedFieldHistoryMetaDataConverter<
            TFieldTemplateContentType,
            TFieldHistory,
            TFieldHistoryMetaData
        >
        where TFieldTemplateContentType : Enum
    {
        TFieldTemplateContentType HandlingFieldContentType { get; }

        /// <summary>
        /// The conversion context is optional and is null when omitted.
        /// </summary>
        IUnresolvedMetaData<TFieldHistoryMetaData> FromJson(
            string                  json,
            JsonSerializerSettings  jsonSerializerSettings,
            IConversionContext      conversionContext = default
        );

        string ToJson(
            TFieldHistoryMetaData   formFieldHistoryMeta,
            JsonSerializerSettings  jsonSerializerSettings
        );
    }
}
