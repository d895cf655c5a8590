using System.Collections.Generic;
using Business.Contract.Model;
using Business.Contract.Model.Subscriber;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;
using ReactiveUI;
using Realms;

namespace Business.Model.Entity.Subscriber
{
    /// <summary>
    /// Class Subscriber.
    /// </summary>
    /// <seealso cref="Business.Model.Entity.BaseSynchronizableEntity" />
    /// <seealso cref="Business.Contract.Model.Subscriber.ISubscriber" />
    internal abstract class Subscriber : BaseSynchronizableEntity, ISubscriber, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ISubscriber>
    {
        /// <summary>
        /// The created by user
        /// </summary>
        private IUser _createdByUser;
        /// <summary>
        /// The created by team
        /// </summary>
        private ITeam _createdByTeam;
        /// <summary>
        /// The user
        /// </summary>
        private IUser _user;

        /// <summary>
        /// Initializes a new instance of the <see cref="Subscriber" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public Subscriber(string id)
            : base(id)
        {
        }

        /// <summary>
        /// The created by user
        /// </summary>
        public IUser CreatedByUser
        {
            get => this._createdByUser;

            set
            {
                if (object.Equals(_createdByUser, value))
                {
                    return;
                }

                this._createdByUser = value;
                this.RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        /// <summary>
        /// Gets the created by team.
        /// </summary>
        /// <value>The created by team.</value>
        public ITeam CreatedByTeam
        {
            get => this._createdByTeam;

            set
            {
                if (object.Equals(_createdByTeam, value))
                {
                    return;
                }

                this._createdByTeam = value;
                this.RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        /// <value>The user.</value>
        public IUser User
        {
            get => this._user;

            set
            {
                if (object.Equals(_user, value))
                {
                    return;
                }

                this._user = value;
                // The printed summary shows the user's display name, so replacing the user
                // notifies PropertiesToPrint.
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// Updates from.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void UpdateFrom(ISubscriber entity)
        {
            // ReceivedDate is assigned through the base setter, which also announces
            // ExistsOnServer when the date changes.
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.CreatedByUser = entity.CreatedByUser;
            this.CreatedByTeam = entity.CreatedByTeam;
            this.User = entity.User;
            // IsSynchronized is copied last, after the data fields are already updated.
            this.IsSynchronized = entity.IsSynchronized;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
            => new[]
            {
                ("User", User?.DisplayName),
            };

        string EntitySynchronizer.Contract.Entity.IEntity.Id => Id;
    }
}
