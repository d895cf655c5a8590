/*
 * Maps preset content type strings to PresetContentType after lower-casing them, so the match
 * ignores the casing of the input.
 */
using Business.Contract.Model.Preset;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Preset
{
    class PresetContentTypeConverter : AbstractEnumConverter<PresetContentType>
    {
        public override PresetContentType FromString(string value)
        {
            // Lower-casing lets "Image" and "IMAGE" both match "image". Because it is called on
            // the input directly, a null value throws a NullReferenceException before the switch
            // is reached.
            switch (value.ToLowerInvariant())
            {
                case "image": return PresetContentType.Image;
                case "list": return PresetContentType.List;
                case "text": return PresetContentType.Text;
                case "spreadsheet": return PresetContentType.Spreadsheet;
            }
            return PresetContentType.Unknown;
        }
    }
}
