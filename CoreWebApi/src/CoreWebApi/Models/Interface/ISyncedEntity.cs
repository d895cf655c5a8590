namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// A record that the server syncs: its id with the dates it was created, received and synced.
    /// </summary>
    public interface ISyncedEntity : IEntity, ICreatedDate, IServerReceivedDate, IServerSyncedDate
    {
    }
}
