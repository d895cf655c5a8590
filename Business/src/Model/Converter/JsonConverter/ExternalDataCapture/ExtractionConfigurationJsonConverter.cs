/*
 * Reads an external data capture extraction configuration by trying each known kind in turn
 * against the same buffered JSON. It tries a QR code configuration first, then an NFC tag
 * configuration, and returns the first one whose ExtractionType is not Unknown. If neither
 * matches, it returns a private, empty UnknownExtractionConfiguration rather than null. Writing is
 * not supported.
 */
using System;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Business.Model.Converter.JsonConverter.ExternalDataCapture
{
    internal class ExtractionConfigurationJsonConverter : JsonConverter<IExtractionConfiguration>
    {
        public override IExtractionConfiguration? ReadJson(
            JsonReader reader,
            Type objectType,
            IExtractionConfiguration? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            // The reader is forward-only, so the object is buffered once and each attempt gets its
            // own fresh reader from CreateReader.
            var raw = JObject.Load(reader);
            
            var qrCodeExtractionConfiguration = serializer.Deserialize<IQRCodeExtractionConfiguration>(raw.CreateReader());
            if (qrCodeExtractionConfiguration.ExtractionType != QRCodeExtractionType.Unknown)
            {
                return qrCodeExtractionConfiguration;
            }

            var nfcTagExtractionConfiguration = serializer.Deserialize<INFCTagExtractionConfiguration>(raw.CreateReader());
            if (nfcTagExtractionConfiguration.ExtractionType != NFCTagExtractionType.Unknown)
            {
                return nfcTagExtractionConfiguration;
            }

            return new UnknownExtractionConfiguration();
        }

        public override void WriteJson(JsonWriter writer, IExtractionConfiguration? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private class UnknownExtractionConfiguration : IExtractionConfiguration
        {
        }
    }
}
