/*
 * Converts a stored external data capture template (a Realm object of the form or issue kind) into
 * a business ExternalDataCaptureTemplate. DoConversion builds the entity through Create and wraps
 * it with the base class's unresolved-entity factory. Create turns the stored source type string
 * into a SourceType and picks the JSON shape of the extraction configurations from it. It then
 * deserializes them with serializer settings shared by every instance of the same closed generic
 * type. GetId hands the Realm object's Id to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Business.Model.Entity.ExternalDataCapture;
using Business.Model.Converter.EnumConverter.ExternalDataCapture.NFC;
using Business.Model.Converter.EnumConverter.ExternalDataCapture.QRCode;
using Business.Model.Converter.JsonConverter.ExternalDataCapture.NFC;
using Business.Model.Converter.JsonConverter.ExternalDataCapture.Output;
using Business.Model.Converter.JsonConverter.ExternalDataCapture.QRCode;
using Common.Contract.Converter;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using Newtonsoft.Json;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Realms;

namespace Business.Model.EntityConverter.ExternalDataCapture
{
    internal class BaseExternalDataCaptureManagedEntityConverter<TRealmObject>: AbstractManagedEntityConverter<TRealmObject, IExternalDataCaptureTemplate>
            where TRealmObject : class, IRealmObject, IRealmExternalDataCaptureTemplate
    {
        /// <summary>
        /// A static field in a generic class exists once per TRealmObject. Create deserializes into
        /// interface types, which Json.NET cannot instantiate by itself, so the registered
        /// converters are what supply the concrete configuration, enum and output values.
        /// </summary>
        private static JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            Converters = new List<global::Newtonsoft.Json.JsonConverter>
            {
                new QRCodeExtractionConfigurationJsonConverter(),
                new QRCodeExtractionTypeEnumConverter().ToJsonConverter(),
                new QRCodeContentExtractionMethodEnumConverter().ToJsonConverter(),
                new NFCTagExtractionConfigurationJsonConverter(),
                new NFCTagExtractionTypeEnumConverter().ToJsonConverter(),
                new NFCTagContentExtractionMethodEnumConverter().ToJsonConverter(),
                new MemoryDumpSerializationMethodEnumConverter().ToJsonConverter(),
                new DirectOutputJsonConverter(),
                new IndexBasedOutputJsonConverter(),
                new KeyBasedOutputJsonConverter()
            }
        };
        /// <summary>
        /// Maps the stored SourceType string to the enum; Create calls it before anything else,
        /// because the parsed value decides how the configuration JSON is read.
        /// </summary>
        private readonly IEnumConverter<SourceType> _inputTypeEnumConverter;
        public BaseExternalDataCaptureManagedEntityConverter(
                IEntitySynchronizer<IExternalDataCaptureTemplate> fieldMappinSynchronizer,
                IEnumConverter<SourceType> inputTypeEnumConverter)
            : base (fieldMappinSynchronizer)
        {
            inputTypeEnumConverter.AssertNotNull(nameof(inputTypeEnumConverter));
            _inputTypeEnumConverter = inputTypeEnumConverter;
        }

        /// <summary>
        /// The factory is curried: it first takes the built entity, then a function producing the
        /// resolving task. Here that task is already complete, because the template holds no
        /// references that need loading later.
        /// </summary>
        protected override IUnresolvedEntity<IExternalDataCaptureTemplate> DoConversion(
                TRealmObject data,
                IConversionContext conversionContext,
                Func<IExternalDataCaptureTemplate, Func<Func<Task>, IUnresolvedEntity<IExternalDataCaptureTemplate>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            var externalDataCaptureEntity = Create(data);
            return unresolvedEntityFactory(externalDataCaptureEntity)(() => Task.CompletedTask);
        }

        protected override string GetId(TRealmObject data)
        {
            return data.Id;
        }

        private ExternalDataCaptureTemplate Create(TRealmObject data)
        {
            // Every later step branches on this value, so a string the converter maps to another
            // member gets empty configurations rather than an error.
            var sourceType = _inputTypeEnumConverter.FromString(data.SourceType);
            IEnumerable<IExtractionConfiguration> extractionConfigurations;
            switch (sourceType)
            {
                case SourceType.QRCode:
                    // IList<IQRCodeExtractionConfiguration> fits the
                    // IEnumerable<IExtractionConfiguration> variable through IEnumerable
                    // covariance. The NFC branch below works the same way with its own interface.
                    extractionConfigurations = JsonConvert.DeserializeObject<IList<IQRCodeExtractionConfiguration>>(data.ExtractionConfigurations, _jsonSerializerSettings);
                    break;
                case SourceType.NFCTag:
                    extractionConfigurations = JsonConvert.DeserializeObject<IList<INFCTagExtractionConfiguration>>(data.ExtractionConfigurations, _jsonSerializerSettings);
                    break;
                default:
                    // Source types other than QR code and NFC tag skip the stored JSON entirely
                    // and get an empty sequence.
                    extractionConfigurations = Enumerable.Empty<IExtractionConfiguration>();
                    break;
            }
            // Reusing data.Id keeps the entity's identity equal to what GetId reports for the same
            // record.
            return new ExternalDataCaptureTemplate(data.Id)
            {
                SourceType = sourceType,
                Title = data.Title,
                ExtractionConfigurations = extractionConfigurations
            };
        }
    }
}
