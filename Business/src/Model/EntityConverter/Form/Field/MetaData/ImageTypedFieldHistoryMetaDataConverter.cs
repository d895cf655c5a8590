/*
 * Converts image form field history metadata to and from JSON for fields whose template content
 * type is Image. The private mapper implements IImageFormFieldHistoryMetaData, so reading returns
 * it directly. Writing copies the width, height, image source, image type, input info and an
 * optional geolocation capture into it. The geolocation is stored through
 * GeolocationCaptureJsonWrapper, a class with settable properties that the serializer can fill,
 * and is turned back into a GeolocationCapture when it is read.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class ImageTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IImageFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType =>
            FormFieldTemplateContentType.Image;

        protected override object ConvertToJsonMapper(
            IImageFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return ImageFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override IImageFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<ImageFormFieldHistoryMetaDataJsonMapper>(json,
                jsonSerializerSettings);
        }

        private class ImageFormFieldHistoryMetaDataJsonMapper
            : BaseImageFieldHistoryMetaDataJsonMapper, IImageFormFieldHistoryMetaData
        {
            /// <summary>
            /// The explicit names fix the JSON keys independently of the C# property names; they
            /// equal what the camel-case resolver would produce.
            /// </summary>
            [JsonProperty("width")]
            public uint Width { get; set; }
            [JsonProperty("height")]
            public uint Height { get; set; }
            [JsonProperty("imageSource")]
            public ImageSource ImageSource { get; set; }
            /// <summary>
            /// The private setter is still filled on deserialization, because Json.NET uses
            /// non-public setters on properties marked with JsonProperty.
            /// </summary>
            [JsonProperty("geolocation")]
            public GeolocationCaptureJsonWrapper GeolocationCaptureMapper { get; private set; }
            /// <summary>
            /// Kept out of JSON so the geolocation is written only once, under "geolocation". Each
            /// read builds a new value from the wrapper, or returns null when no wrapper was
            /// stored.
            /// </summary>
            [JsonIgnore]
            public GeolocationCapture? GeolocationCapture => GeolocationCaptureMapper?.Unwrap();

            public static ImageFormFieldHistoryMetaDataJsonMapper From(
                IImageFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                // A capture with no value gives a null wrapper, so after a round trip
                // GeolocationCapture is null again.
                return new ImageFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    GeolocationCaptureMapper = formFieldHistoryMetaData.GeolocationCapture.HasValue
                        ? GeolocationCaptureJsonWrapper.From(formFieldHistoryMetaData.GeolocationCapture.Value)
                        : null,
                    Height = formFieldHistoryMetaData.Height,
                    ImageSource = formFieldHistoryMetaData.ImageSource,
                    ImageType = formFieldHistoryMetaData.ImageType,
                    Width = formFieldHistoryMetaData.Width
                };
            }
        }

        /// <summary>
        /// Mutable mirror of GeolocationCapture for JSON. From and Unwrap copy status, source and
        /// geolocation one to one, so a round trip keeps all three.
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
