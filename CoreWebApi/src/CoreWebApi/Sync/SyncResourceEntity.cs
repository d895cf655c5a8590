using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A resource the device holds, by id, type and mime type.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncResourceEntity : IResourceEntity
    {
        public string ResourceId { get; set; } = string.Empty;
        public string ResourceType { get; set; } = string.Empty;
        public string ResourceMime { get; set; } = string.Empty;
    }
}
