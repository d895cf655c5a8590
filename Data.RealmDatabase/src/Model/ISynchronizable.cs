using System;

namespace Data.RealmDatabase.Model
{
    /// <summary>
    /// A stored object that is exchanged with the server.
    /// </summary>
    public interface ISynchronizable
    {
        /// <summary>
        /// Gets or sets a value indicating whether the object waits to be sent to the server.
        /// </summary>
        bool NeedSync { get; set; }

        DateTimeOffset CreatedDate { get; }

        DateTimeOffset? ReceivedDate { get; set; }

        DateTimeOffset? SyncedDate { get; set; }
    }
}
