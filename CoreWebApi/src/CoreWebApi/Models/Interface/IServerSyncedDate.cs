using System;
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// Requires a SyncedDate; interfaces here that declare their own SyncedDate can share one class
    /// property with it.
    /// </summary>
    public interface IServerSyncedDate
    {
        DateTime SyncedDate { get; set; }
    }
}
