using Business.Contract.Model.Document;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Document
{
    /// <summary>
    /// A document linked to the server, whose server state is derived from its received and synced
    /// dates.
    /// </summary>
    internal class LinkedDocument : BaseDocument, ILinkedDocument, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ILinkedDocument>
    {
        private bool _isSynchronized;

        public LinkedDocument(string id) : base(id)
        {
        }

        /// <summary>
        ///     Flag to indicate if the document is synchronized flag may be used to trigger retry of syncing flow.
        /// </summary>
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                if (_isSynchronized == value)
                    return;

                _isSynchronized = value;
                RaisePropertyChanged(nameof(IsSynchronized));
            }
        }

        /// <summary>
        ///     Returns true if the document has been received and was synced after its last modification.
        /// </summary>
        public bool ExistsOnServer
        {
            get
            {
                // This is false when ReceivedDate is null. With a null SyncedDate the lifted >=
                // operator yields false. A sync at exactly LastModifiedDate counts as current.
                return ReceivedDate != null // importedFromServer
                       && SyncedDate >= LastModifiedDate;
            }
        }

        /// <summary>
        /// The base copy runs first, then the sync flag.
        /// </summary>
        public void UpdateFrom(ILinkedDocument entity)
        {
            base.UpdateFrom(entity);
            IsSynchronized = entity.IsSynchronized;
        }

        string IEntity.Id => Id;
    }
}
