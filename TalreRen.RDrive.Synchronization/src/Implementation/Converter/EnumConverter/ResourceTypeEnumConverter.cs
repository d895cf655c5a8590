/*
 * Maps each ResourceType value to a text name in two separate ways: one set of names for the
 * synchronization API, and one for the folder names inside a downloaded resource archive. Each
 * converter hands a fixed name-to-value dictionary to DictionaryBasedEnumConverter.
 */
using System.Collections.Generic;
using TalreRen.RDrive.Synchronization.Contract;

namespace TalreRen.RDrive.Synchronization.Implementation.Converter.EnumConverter
{
    /// <summary>
    /// Converts <see cref="ResourceType"/> to/from the names the synchronization API uses.
    /// </summary>
    internal class ResourceTypeEnumConverter : DictionaryBasedEnumConverter<ResourceType>
    {
        /// <summary>
        /// Most names match the enum members, but FormFieldHistoryImage and IssueFieldHistoryImage
        /// map to FormFieldValueImage and IssueFieldValueImage, so a key cannot be derived from the
        /// member name.
        /// </summary>
        public ResourceTypeEnumConverter() : base(new Dictionary<string, ResourceType>
        {
            { "DrawingImage", ResourceType.DrawingImage },
            { "FormFieldHistoryImage", ResourceType.FormFieldValueImage },
            { "IssueFieldHistoryImage", ResourceType.IssueFieldValueImage },
            { "FormPageTemplateImage", ResourceType.FormPageTemplateImage },
            { "PresetImage", ResourceType.PresetImage },
            { "PresetSpreadsheet", ResourceType.PresetSpreadsheet },
            { "Document", ResourceType.Document },
            { "LinkedDocument", ResourceType.LinkedDocument },
        })
        {
        }
    }

    /// <summary>
    /// Converts <see cref="ResourceType"/> to/from the folder names of a downloaded resource archive.
    /// </summary>
    internal class ZipArchiveDirectoryNameResourceTypeEnumConverter : DictionaryBasedEnumConverter<ResourceType>
    {
        /// <summary>
        /// Each folder name is the matching API name with an s appended, so PresetSpreadsheet
        /// becomes PresetSpreadsheets. A new ResourceType value has no name in either converter
        /// until it is added to both dictionaries.
        /// </summary>
        public ZipArchiveDirectoryNameResourceTypeEnumConverter() : base(new Dictionary<string, ResourceType>
        {
            { "DrawingImages", ResourceType.DrawingImage },
            { "FormFieldHistoryImages", ResourceType.FormFieldValueImage },
            { "IssueFieldHistoryImages", ResourceType.IssueFieldValueImage },
            { "FormPageTemplateImages", ResourceType.FormPageTemplateImage },
            { "PresetImages", ResourceType.PresetImage },
            { "PresetSpreadsheets", ResourceType.PresetSpreadsheet },
            { "Documents", ResourceType.Document },
            { "LinkedDocuments", ResourceType.LinkedDocument },
        })
        {
        }
    }
}
