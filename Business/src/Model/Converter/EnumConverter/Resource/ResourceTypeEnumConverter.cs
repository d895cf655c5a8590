/*
 * Translates resource kinds between text keys and three enums that share the name ResourceType,
 * which is why every reference is fully or partly qualified. Three converters only pass a fixed
 * key table to the KeyValuePairEnumConverter base and add no other members. The fourth maps the
 * synchronization library's enum straight onto the business enum with a switch. The tables differ
 * in key casing and in which kinds they list, so a kind readable from one source may be missing
 * from another.
 */
using TalreRen.RDrive.Synchronization.Contract;
using Business.Contract.Service.Resource;
using Common.Contract.Converter;
using Common.Converter.EnumConverter;
using CoreWebApi.Sync;
using System.Collections.Generic;

namespace Business.Model.Converter.EnumConverter.Resource
{
    #region ResourceType
    /// <summary>
    /// Keys here are the business enum member names in PascalCase. The dictionary is built with the
    /// default string comparer, which is ordinal and case-sensitive, so "document" is not a key of
    /// this table even though it is one in the REST API table.
    /// </summary>
    internal class ResourceTypeEnumConverter : KeyValuePairEnumConverter<Business.Contract.Service.Resource.ResourceType>
    {
        /// <summary>
        /// "UserAvatar" appears only in this table, not in the REST API or sync tables.
        /// </summary>
        public ResourceTypeEnumConverter() : base(new Dictionary<string, Contract.Service.Resource.ResourceType>()
        {
            {  "Document",  Contract.Service.Resource.ResourceType.Document  },
            {  "LinkedDocument",  Contract.Service.Resource.ResourceType.LinkedDocument },
            {  "DrawingImage",  Contract.Service.Resource.ResourceType.DrawingImage  },
            {  "FormFieldHistoryImage",  Contract.Service.Resource.ResourceType.FormFieldHistoryImage  },
            {  "FormPageTemplateImage",  Contract.Service.Resource.ResourceType.FormPageTemplateImage  },
            {  "IssueFieldHistoryImage",  Contract.Service.Resource.ResourceType.IssueFieldHistoryImage  },
            {  "PresetImage",  Contract.Service.Resource.ResourceType.PresetImage  },
            {  "PresetSpreadsheet",  Contract.Service.Resource.ResourceType.PresetSpreadsheet  },
            {  "UserAvatar",  Contract.Service.Resource.ResourceType.UserAvatar  }
        })
        {
        }
    }
    #endregion

    #region RestApi ResourceType
    /// <summary>
    /// REST API keys are camel case, and "linkedDocument" and "userAvatar" have no entry, so those
    /// kinds cannot be read from this source.
    /// </summary>
    internal class RestApiResourceTypeEnumConverter : KeyValuePairEnumConverter<Contract.Service.Resource.ResourceType>
    {
        /// <summary>
        /// The collection initializer calls Add for each entry, so repeating a key in any of these
        /// tables throws when the converter is constructed. Two different keys mapping to the same
        /// enum value would not throw.
        /// </summary>
        public RestApiResourceTypeEnumConverter() : base(new Dictionary<string, Contract.Service.Resource.ResourceType>()
        {
            {  "document",  Contract.Service.Resource.ResourceType.Document  },
            {  "drawingImage",  Contract.Service.Resource.ResourceType.DrawingImage  },
            {  "formFieldHistoryImage",  Contract.Service.Resource.ResourceType.FormFieldHistoryImage  },
            {  "formPageTemplateImage",  Contract.Service.Resource.ResourceType.FormPageTemplateImage  },
            {  "issueFieldHistoryImage",  Contract.Service.Resource.ResourceType.IssueFieldHistoryImage  },
            {  "presetImage",  Contract.Service.Resource.ResourceType.PresetImage  },
            {  "presetSpreadsheet",  Contract.Service.Resource.ResourceType.PresetSpreadsheet  },
        })
        {
        }
    }
    #endregion

    #region Sync ResourceType
    /// <summary>
    /// Maps onto the sync DTO enum rather than the business enum; it matches the first table except
    /// for "UserAvatar".
    /// </summary>
    internal class SyncDTOResourceTypeEnumConverter : KeyValuePairEnumConverter<CoreWebApi.Sync.ResourceType>
    {
        /// <summary>
        /// The values belong to CoreWebApi.Sync.ResourceType, so the results of this converter
        /// cannot be used where the business enum is expected without a further conversion.
        /// </summary>
        public SyncDTOResourceTypeEnumConverter() : base(new Dictionary<string, CoreWebApi.Sync.ResourceType>()
        {
            {  "Document",  CoreWebApi.Sync.ResourceType.Document  },
            {  "LinkedDocument",  CoreWebApi.Sync.ResourceType.LinkedDocument  },
            {  "DrawingImage",  CoreWebApi.Sync.ResourceType.DrawingImage  },
            {  "FormFieldHistoryImage",  CoreWebApi.Sync.ResourceType.FormFieldHistoryImage  },
            {  "FormPageTemplateImage",  CoreWebApi.Sync.ResourceType.FormPageTemplateImage  },
            {  "IssueFieldHistoryImage",  CoreWebApi.Sync.ResourceType.IssueFieldHistoryImage  },
            {  "PresetImage",  CoreWebApi.Sync.ResourceType.PresetImage  },
            {  "PresetSpreadsheet",  CoreWebApi.Sync.ResourceType.PresetSpreadsheet  }
        })
        {
        }
    }
    #endregion

    #region Synchronization To Business Module's ResourceType
    /// <summary>
    /// Converts enum to enum directly, with no text keys involved.
    /// </summary>
    internal class SynchronizationToBusinessResourceTypeEnumConverter : IConverter<TalreRen.RDrive.Synchronization.Contract.ResourceType, Business.Contract.Service.Resource.ResourceType>
    {
        /// <summary>
        /// Works without a table, so there are no text keys and no casing rules. For example, an
        /// input of FormFieldValueImage takes the second case and returns FormFieldHistoryImage.
        /// </summary>
        public Business.Contract.Service.Resource.ResourceType Convert(TalreRen.RDrive.Synchronization.Contract.ResourceType resourceType)
        {
            // Only the eight named members have cases. Any other value, including an integer cast
            // to the enum that names no member, reaches the default branch.
            switch (resourceType)
            {
                // Most members keep the same name on both sides; only the two field image members
                // are renamed.
                case TalreRen.RDrive.Synchronization.Contract.ResourceType.DrawingImage:
                    return Business.Contract.Service.Resource.ResourceType.DrawingImage;

                // The synchronization enum names field images after the field value, while the
                // business enum names them after the field history; the issue case below renames
                // in the same way.
                case TalreRen.RDrive.Synchronization.Contract.ResourceType.FormFieldValueImage:
                    return Business.Contract.Service.Resource.ResourceType.FormFieldHistoryImage;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.IssueFieldValueImage:
                    return Business.Contract.Service.Resource.ResourceType.IssueFieldHistoryImage;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.FormPageTemplateImage:
                    return Business.Contract.Service.Resource.ResourceType.FormPageTemplateImage;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.LinkedDocument:
                    return Business.Contract.Service.Resource.ResourceType.LinkedDocument;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.PresetImage:
                    return Business.Contract.Service.Resource.ResourceType.PresetImage;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.PresetSpreadsheet:
                    return Business.Contract.Service.Resource.ResourceType.PresetSpreadsheet;

                case TalreRen.RDrive.Synchronization.Contract.ResourceType.Document:
                    return Business.Contract.Service.Resource.ResourceType.Document;

                // Any sync type without a case, such as a user avatar if that exists, becomes
                // Unknown instead of throwing.
                default:
                    return Business.Contract.Service.Resource.ResourceType.Unknown;
            }
        }
    }
    #endregion
}
