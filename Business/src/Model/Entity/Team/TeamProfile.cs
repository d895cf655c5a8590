using System;
using System.Collections.Generic;
using Business.Contract.Model.Team;
using EntitySynchronizer.Contract.Entity;
using ReactiveUI;
using Realms;

namespace Business.Model.Entity.Team
{
    /// <summary>
    /// Class TeamProfile.
    /// </summary>
    /// <seealso cref="Business.Model.Entity.BaseEntity" />
    /// <seealso cref="Business.Contract.Model.Team.ITeamProfile" />
    internal class TeamProfile : BaseEntity, ITeamProfile, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ITeamProfile>
    {
        /// <summary>
        /// The created date
        /// </summary>
        private DateTimeOffset _createdDate;
        /// <summary>
        /// The received date
        /// </summary>
        private DateTimeOffset _receivedDate;
        /// <summary>
        /// The title
        /// </summary>
        private string _title;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamProfile"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public TeamProfile(string id) : base(id)
        { }

        /// <summary>
        /// Gets the created date.
        /// </summary>
        /// <value>The created date.</value>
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
        /// Gets the received date.
        /// </summary>
        /// <value>The received date.</value>
        public DateTimeOffset ReceivedDate
        {
            get => this._receivedDate;

            set
            {
                if (DateTimeOffset.Equals(_receivedDate, value))
                {
                    return;
                }

                this._receivedDate = value;
                this.RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                // Title is the only printed property, so its change also notifies
                // PropertiesToPrint.
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Updates from.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void UpdateFrom(ITeamProfile entity)
        {
            // Only the dates and Title are copied. The Id always stays the one given at
            // construction.
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.Title = entity.Title;
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
            => new[]
            {
                ("Title", Title),
            };

        string EntitySynchronizer.Contract.Entity.IEntity.Id => Id;
    }
}
