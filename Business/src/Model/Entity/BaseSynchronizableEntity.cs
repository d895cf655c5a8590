using System;
using System.Runtime.CompilerServices;
using Business.Contract.Model;
using EntitySynchronizer.Contract.Entity;
using ReactiveUI;
using Realms;

namespace Business.Model.Entity
{
    /// <summary>
    /// Class BaseSynchronizableEntity.
    /// </summary>
    /// <seealso cref="BaseEntity" />
    internal abstract class BaseSynchronizableEntity : BaseEntity, ISynchronizable
    {
        /// <summary>
        /// This flag has no change check of its own beyond equality. Setting the same value raises
        /// no notification.
        /// </summary>
        private bool _isSynchronized;
        /// <summary>
        /// The created date
        /// </summary>
        private DateTimeOffset _createdDate;
        /// <summary>
        /// The received date
        /// </summary>
        private DateTimeOffset? _receivedDate;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSynchronizableEntity" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        protected BaseSynchronizableEntity(string id) : base(id)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is synchronized.
        /// </summary>
        /// <value><c>true</c> if this instance is synchronized; otherwise, <c>false</c>.</value>
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                if (_isSynchronized == value)
                {
                    return;
                }
                this._isSynchronized = value;
                this.RaisePropertyChanged(nameof(IsSynchronized));
            }
        }

        /// <summary>
        /// The created date
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => this._createdDate;

            set
            {
                if (DateTimeOffset.Equals(_createdDate, value))
                {
                    return;
                }

                this._createdDate = value;
                this.RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        /// The received date
        /// </summary>
        public DateTimeOffset? ReceivedDate
        {
            get => this._receivedDate;

            set
            {
                // The static Equals treats two nulls as equal, so clearing an already null date
                // raises nothing.
                if (Nullable<DateTimeOffset>.Equals(_receivedDate, value))
                {
                    return;
                }

                this._receivedDate = value;
                // ExistsOnServer is derived from ReceivedDate, so its change is announced together
                // with ReceivedDate's change.
                this.RaisePropertyChanged(nameof(ExistsOnServer));
                this.RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance exists on the server.
        /// </summary>
        /// <value><c>true</c> if this instance exists on the server; otherwise, <c>false</c>.</value>
        public bool ExistsOnServer=> this.ReceivedDate != null;

    }
}
