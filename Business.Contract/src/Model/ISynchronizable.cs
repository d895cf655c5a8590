namespace Business.Contract.Model
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// State of an item with respect to server synchronization. PropertyChanged lets the UI follow
    /// sync progress.
    /// </summary>
    public interface ISynchronizable : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets a value indicating whether the item is synchronized to/from the server.
        /// </summary>
        bool IsSynchronized { get; }

        /// <summary>
        /// Gets a value indicating whether the item is known by the server.
        /// </summary>
        bool ExistsOnServer { get; }

        /// <summary>
        /// Gets the date this item was created.
        /// </summary>
        DateTimeOffset CreatedDate { get; }

        /// <summary>
        /// Gets the date that this item was modified.
        /// </summary>
        DateTimeOffset? ReceivedDate { get; }
    }
}
