using Business.Contract.Model.Preset;
using Common.EnumConverter;

namespace Business.Model.EnumConverter.Preset
{
    /// <summary>
    /// Only reading is defined here. A code outside the four known kinds gives UNKNOWN.
    /// </summary>
    class PresetContentTypeConverter : AbstractEnumConverter<PresetContentType>
    {
        public override PresetContentType FromString(string value)
        {
            // Matching ignores case, so "Image" and "IMAGE" both give IMAGE. A null value throws
            // here.
            switch (value.ToLowerInvariant())
            {
                case "image": return PresetContentType.IMAGE;
                case "list": return PresetContentType.LIST;
                case "text": return PresetContentType.TEXT;
                case "spreadsheet": return PresetContentType.SPREADSHEET;
            }
            return PresetContentType.UNKNOWN;
        }
    }
}
