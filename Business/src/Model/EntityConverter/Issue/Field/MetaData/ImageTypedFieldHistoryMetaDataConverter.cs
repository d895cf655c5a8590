/*
 * Maps image issue field history metadata to and from JSON. The nested mapper implements the image
 * metadata interface directly and is returned as-is after deserialization. Width, height, image
 * source and geolocation are declared here with explicit JSON names, while input info and image
 * type come from the base image mapper. The geolocation capture is not serialized as it stands. It
 * is held in a wrapper that splits it into status, source and value, and the interface's
 * GeolocationCapture property rebuilds it from that wrapper when read.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ImageTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IImageIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Image;

        protected override object ConvertToJsonMapper(IImageIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ImageIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IImageIssueFieldHistoryMetaData? ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<ImageIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        class ImageIssueFieldHistoryMetaDataJsonMapper : BaseImageFieldHistoryMetaDataJsonMapper, IImageIssueFieldHistoryMetaData
        {
            [JsonProperty("width")]
            public uint Width { get; set; }

            [JsonProperty("height")]
            public uint Height { get; set; }
            
            [JsonProperty("imageSource")]
            public ImageSource ImageSource { get; set; }

            /// <summary>
            /// The setter is private, but Newtonsoft still fills it on read because the property
            /// carries JsonProperty, and From sets it from inside the class.
            /// </summary>
            [JsonProperty("geolocation")]
            public GeolocationCaptureJsonWrapper? GeolocationCaptureMapper { get; private set; }

            /// <summary>
            /// JSON ignores this property, so the capture is written once, under geolocation. Each
            /// read builds a new value from the wrapper, or null when no wrapper is present.
            /// </summary>
            [JsonIgnore]
            public GeolocationCapture? GeolocationCapture => GeolocationCaptureMapper?.Unwrap();

            public static ImageIssueFieldHistoryMetaDataJsonMapper From(IImageIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // The pattern "is { }" is true only when the nullable capture has a value, so
                // .Value does not throw here. Otherwise the geolocation entry stays null.
                var geolocationCapture = issueFieldHistoryMetaData.GeolocationCapture is { } 
                    ? GeolocationCaptureJsonWrapper.From(issueFieldHistoryMetaData.GeolocationCapture.Value) 
                    : null;

                return new ImageIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    GeolocationCaptureMapper = geolocationCapture,
                    Height = issueFieldHistoryMetaData.Height,
                    ImageSource = issueFieldHistoryMetaData.ImageSource,  
                    ImageType = issueFieldHistoryMetaData.ImageType,
                    Width = issueFieldHistoryMetaData.Width
                };
            }
        }

        /// <summary>
        /// The JSON shape of a geolocation capture: status, source and an optional location. Unwrap
        /// and From convert it in each direction.
        /// </summary>
        public class GeolocationCaptureJsonWrapper
        {
            [JsonProperty("status")]
            public CaptureStatus Status { get; set; }

            [JsonProperty("source")]
            public CaptureSource Source { get; set; }

            [JsonProperty("value")]
            public Geolocation? Geolocation { get; set; }

            public GeolocationCapture Unwrap()
            {
                // A missing value entry in the JSON leaves Geolocation null, and it is passed on
                // to the capture as null.
                return new GeolocationCapture(Status, Source, Geolocation);
            }

            public static GeolocationCaptureJsonWrapper From(GeolocationCapture capture)
            {
                return new GeolocationCaptureJsonWrapper
                {
                    Status = capture.Status,
                    Source = capture.Source,
                    Geolocation = capture.Geolocation
                };
            }
        }
    }
}
