using System.Collections.Generic;

namespace Business.Contract.Model.Preset
{
    /// <summary>
    /// Kinds of preset content.
    /// </summary>
    public enum PresetContentType
    {
        /// <summary>
        /// Default value for this kind of enum. Should not be used.
        /// </summary>
        Unknown,
        /// <summary>
        /// Image content, as used by read-only image fields.
        /// </summary>
        Image,
        List,
        Text,
        /// <summary>
        /// Spreadsheet content.
        /// </summary>
        Spreadsheet
    }
}
