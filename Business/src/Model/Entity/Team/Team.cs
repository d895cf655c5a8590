using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Business.Contract.Model.Team;
using ReactiveUI;
using Realms;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Team
{
    /// <summary>
    /// Class Team.
    /// </summary>
    /// <seealso cref="Business.Model.Entity.BaseEntity" />
    /// <seealso cref="Business.Contract.Model.Team.ITeam" />
    internal class Team : BaseEntity, ITeam, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<ITeam>
    {
        /// <summary>
        /// The current
        /// </summary>
        private bool _current;
        /// <summary>
        /// The created date
        /// </summary>
        private DateTimeOffset _createdDate;
        /// <summary>
        /// The received date
        /// </summary>
        private DateTimeOffset _receivedDate;
        /// <summary>
        /// The description
        /// </summary>
        private string _description;
        /// <summary>
        /// The initials
        /// </summary>
        private string _initials;
        /// <summary>
        /// The name
        /// </summary>
        private string _name;
        /// <summary>
        /// The code
        /// </summary>
        private string _code;

        /// <summary>
        /// The team profile
        /// </summary>
        private Business.Contract.Model.Team.ITeamProfile _teamProfile;
        /// <summary>
        /// The tags
        /// </summary>
        private IReadOnlyCollection<string> _tags;

        /// <summary>
        /// Initializes a new instance of the <see cref="Team"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public Team(string id) : base(id)
        { }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Team"/> is current.
        /// </summary>
        /// <value><c>true</c> if current; otherwise, <c>false</c>.</value>
        public bool Current
        {
            get => _current;
            set
            {
                if (_current == value)
                {
                    return;
                }

                _current = value;
                this.RaisePropertyChanged(nameof(Current));
            }
        }

        /// <summary>
        /// Gets or sets the created date.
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
        /// Gets or sets the received date.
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
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                this.RaisePropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Gets or sets the initials.
        /// </summary>
        /// <value>The initials.</value>
        public string Initials
        {
            get => _initials;
            set
            {
                if (string.Equals(_initials, value, StringComparison.Ordinal))
                {
                    return;
                }

                _initials = value;
                this.RaisePropertyChanged(nameof(Initials));
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                // Name and Code make up the printed summary, so changing either one also notifies
                // PropertiesToPrint.
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>The code.</value>
        public string Code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                {
                    return;
                }

                _code = value;
                this.RaisePropertyChanged(nameof(PropertiesToPrint));
                this.RaisePropertyChanged(nameof(Code));
            }
        }

        /// <summary>
        /// Gets the team profile.
        /// </summary>
        /// <value>The team profile.</value>
        public Business.Contract.Model.Team.ITeamProfile TeamProfile
        {
            get => this._teamProfile;

            set
            {
                // Profiles are compared with object.Equals, so a profile that overrides equality
                // may suppress notification even when a new instance is assigned.
                if (object.Equals(_teamProfile, value))
                {
                    return;
                }

                this._teamProfile = value;
                this.RaisePropertyChanged(nameof(TeamProfile));
            }
        }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <value>The tags.</value>
        public IReadOnlyCollection<string> Tags
        {
            get => this._tags;
            set
            {
                // Tags are compared by reference or the collection's own Equals, never by content.
                // Assigning a new collection with the same items still notifies.
                if (object.Equals(_tags, value))
                {
                    return;
                }

                this._tags = value;
                this.RaisePropertyChanged(nameof(Tags));
            }
        }

        /// <summary>
        /// Updates from.
        /// </summary>
        /// <param name="entity">The <see cref="Team" /> entity.</param>
        public void UpdateFrom(ITeam entity)
        {
            // Every field is copied through its setter, so notifications fire only for values that
            // changed. TeamProfile and Tags are shared with the source, not copied.
            this.Current = entity.Current;
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.Description = entity.Description;
            this.Initials = entity.Initials;
            this.Name = entity.Name;
            this.Code = entity.Code;
            this.TeamProfile = entity.TeamProfile;
            this.Tags = entity.Tags;
        }

        /// <summary>
        /// Only Code and Name are printed. Changes to Description, Initials or Tags leave ToString
        /// unchanged.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint
            => new[]
            {
                ("Code", Code),
                ("Name", Name),
            };

        string EntitySynchronizer.Contract.Entity.IEntity.Id => Id;
    }
}
