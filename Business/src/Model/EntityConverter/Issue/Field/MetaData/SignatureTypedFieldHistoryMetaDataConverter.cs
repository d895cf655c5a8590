/*
 * Maps history metadata for signature fields to and from JSON. ConvertToJsonMapper copies the
 * metadata into a private mapper carrying JSON property names for serialization.
 * ConvertToFieldHistoryMetaData deserializes JSON directly into that same mapper, which implements
 * the metadata interface and is returned as is. Using one mapper for both directions keeps the
 * written and read key names identical.
 */
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class SignatureTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<ISignatureIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.Signature;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(ISignatureIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // The returned mapper is what gets serialized, so its JSON attributes decide the
            // stored key names.
            return SignatureIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override ISignatureIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // No separate conversion step follows, because the mapper already implements
            // ISignatureIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<SignatureIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        /// <summary>
        /// Inherits DataInputInfo and ImageType from the image mapper base and adds the signature
        /// dimensions.
        /// </summary>
        private class SignatureIssueFieldHistoryMetaDataJsonMapper : BaseImageFieldHistoryMetaDataJsonMapper,
            ISignatureIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Dimensions are stored under "width" and "height"; renaming these keys would stop
            /// older stored JSON from filling them.
            /// </summary>
            [JsonProperty("width")]
            public uint Width { get; set; }

            [JsonProperty("height")]
            public uint Height { get; set; }


            public static SignatureIssueFieldHistoryMetaDataJsonMapper
                From(ISignatureIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // Copies four values; anything else on the source metadata is not carried into
                // JSON.
                return new SignatureIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    ImageType = issueFieldHistoryMetaData.ImageType,
                    Height = issueFieldHistoryMetaData.Height,
                    Width = issueFieldHistoryMetaData.Width,
                };
            }
        }
    }
}
