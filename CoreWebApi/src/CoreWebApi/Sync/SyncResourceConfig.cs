/*
 * Paging and retry defaults: 1000 items per page, three retries.
 */
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncResourceConfig 
    {
        public int PageSize { get; set; } = 1000;
        public int RetryCount { get; set; } = 3;
    }
}
