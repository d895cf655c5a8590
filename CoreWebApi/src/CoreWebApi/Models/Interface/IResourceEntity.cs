/*
 * Requires three strings on implementers: a resource id, a MIME string and a type string.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface IResourceEntity
    {
        string ResourceId { get; set; }
        string ResourceMime { get; set; }
        /// <summary>
        /// ResourceType here is a string, unlike the Sync.ResourceType enum on ISyncResourceDTO.
        /// </summary>
        string ResourceType { get; set; }
    }
}
