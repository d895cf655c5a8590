/*
 * Abstract synchronizable entity that records which user and team created it and which team owns
 * it. Each setter stores a value only when it differs from the current one, then raises a change
 * notification. UpdateFrom sends another IController's values through those setters, so only the
 * properties that really changed notify listeners.
 */
using Business.Contract.Model.Controller;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;
using System.Collections.Generic;

namespace Business.Model.Entity.Controller
{
    internal abstract class Controller : BaseSynchronizableEntity, IController, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IController>
    {
        private IUser _createdByUser;
        private ITeam _createdByTeam;
        private ITeam _team;

        public Controller(string id) : base(id)
        {
        }

        /// <summary>
        ///     User that created the entity.
        /// </summary>
        public IUser CreatedByUser
        {
            get => _createdByUser;
            set
            {
                // Static object.Equals handles null on either side, so assigning null over null
                // returns early and raises no event.
                if (Equals(_createdByUser, value))
                    return;

                _createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        /// <summary>
        ///     The team that created the entity.
        /// </summary>
        public ITeam CreatedByTeam
        {
            get => _createdByTeam;
            set
            {
                if (Equals(_createdByTeam, value))
                    return;

                _createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        /// <summary>
        ///     The team the entity belongs to.
        /// </summary>
        public ITeam Team
        {
            get => _team;
            set
            {
                if (Equals(_team, value))
                    return;

                _team = value;
                // The printed summary includes the team name, so its change is announced before
                // the Team change itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Team));
            }
        }

        /// <summary>
        /// CreatedDate, ReceivedDate and IsSynchronized come from the base type. The source's user
        /// and team references are assigned as they are, so both entities then point to the same
        /// objects.
        /// </summary>
        public void UpdateFrom(IController entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Team = entity.Team;
            IsSynchronized = entity.IsSynchronized;
        }

        /// <summary>
        /// When Team is null, this still yields a ("Team", null) pair rather than dropping the
        /// entry.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint =>
            new[] {("Team", Team?.Name)};

        string IEntity.Id => Id;
    }
}
