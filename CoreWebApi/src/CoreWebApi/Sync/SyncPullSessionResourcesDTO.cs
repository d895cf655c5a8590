using System.Collections.Generic;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Resource types of a pull session and the resources the device already holds.
    /// </summary>
    [MessagePackObject(true)]
    public class SyncPullSessionResourcesDTO
    {
        public List<string> ResourceTypes { get; set; } = new List<string>();
        public List<SyncResourceEntity> DeviceExistingResources { get; set; } = new List<SyncResourceEntity>();
    }
}
