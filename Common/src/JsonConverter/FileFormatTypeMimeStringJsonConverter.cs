/*
 * Maps a FileFormatType to and from its MIME-type string when serializing with Newtonsoft.Json,
 * and hands both directions to FileFormatTypeConverter.
 */
using Common.Contract;
using Common.EnumConverter;
using Newtonsoft.Json;
using System;

namespace Common.JsonConverter
{
    /// <summary>
    /// archieves a FileFormatType as mime-type string within json conversion
    /// </summary>
    /// <seealso cref="Newtonsoft.Json.JsonConverter{Common.Contract.FileFormatType}" />
    public class FileFormatTypeMimeStringJsonConverter : JsonConverter<FileFormatType>
    {
        public override FileFormatType ReadJson(JsonReader reader, Type objectType, FileFormatType existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A token whose value is not a string reaches FromMimeType as null.
            return FileFormatTypeConverter.FromMimeType(reader.Value as string);
        }

        public override void WriteJson(JsonWriter writer, FileFormatType value, JsonSerializer serializer)
        {
            // The generic binary MIME type is passed to ToMimeType as its second argument.
            writer.WriteValue(FileFormatTypeConverter.ToMimeType(value, "application/octet-stream"));
        }
    }
}
