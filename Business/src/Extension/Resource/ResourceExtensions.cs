using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using CoreWebApi.Sync;
using Common.Contract.Converter;

namespace Business.Extension.Resource
{
    /// <summary>
    /// Static helper class to handle resource data conversion and manipulation
    /// </summary>
    internal static class ResourceExtensions
    {
        /// <summary>
        /// Static method to convert a valid dto to a database compatible model, with values taken from its constituent parts
        /// </summary>
        /// <param name="resourceDTO">dto being converted</param>
        /// <param name="resourceTypeEnumConverter">Enum converter specific to resource type</param>
        /// <returns>Fully realized realm resource fit for saving to database</returns>
        public static RealmResource ToDB(this SyncResourceDTO resourceDTO, IEnumConverter<ResourceType> resourceTypeEnumConverter)
        {
            // Check that the resource dto passed in is not a null reference
            resourceDTO.AssertNotNull(nameof(resourceDTO));

            // Map data from dto instance to a database compatible realm resource instance
            RealmResource dbResource = new RealmResource()
            {
                Id = resourceDTO.Id,
                CreatedDate = new System.DateTimeOffset(resourceDTO.CreatedDate),
                ReceivedDate = new System.DateTimeOffset(resourceDTO.ReceivedDate),
                SyncedDate = new System.DateTimeOffset(resourceDTO.SyncedDate),
                FileSize = (long?)resourceDTO.FileSize ?? -1,
                MimeType = resourceDTO.MimeType,
                NeedSync = false, // Resource downloaded from backend already synced in current state
                ReferenceEntityId = resourceDTO.ReferenceEntityId,
                ResourceType = resourceTypeEnumConverter.ToString(resourceDTO.ResourceType)
            };

            // Return updated dbResource ready to save to database
            return dbResource;
        }
    }
}
