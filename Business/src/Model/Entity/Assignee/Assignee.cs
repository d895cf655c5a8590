/*
 * Abstract synchronizable entity recording who created an assignee (user and team) and who it is
 * assigned to (a team and a set of users), raising a change notification from each setter. Setters
 * return early on equal values, so UpdateFrom notifies only for values that actually changed.
 * UpdateFrom copies every field from another IAssignee, including the created and received dates
 * and the synchronized flag held by the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model;
using Business.Contract.Model.Assignee;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Assignee
{
    internal abstract class Assignee : BaseSynchronizableEntity, IAssignee, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IAssignee>
    {
        private IUser createdByUser;
        public IUser CreatedByUser
        {
            get => createdByUser;
            set
            {
                // Static object.Equals treats two nulls as equal and otherwise uses the stored
                // user's Equals, so assigning the current value raises no notification.
                if (object.Equals(createdByUser, value))
                {
                    return;
                }
                createdByUser = value;
                RaisePropertyChanged();
            }
        }

        private ITeam createdByTeam;
        public ITeam CreatedByTeam
        {
            get => createdByTeam;
            set
            {
                if (object.Equals(createdByTeam, value))
                {
                    return;
                }
                createdByTeam = value;
                RaisePropertyChanged();
            }
        }

        private ITeam team;
        public ITeam Team
        {
            get => team;
            set
            {
                // Team raises PropertiesToPrint before its own notification because the printed
                // summary is built from the team name.
                if (Equals(team, value))
                {
                    return;
                }
                team = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        private IReadOnlyCollection<IUser> users;
        public IReadOnlyCollection<IUser> Users
        {
            get => users;
            set
            {
                // Unless the collection's type overrides Equals this compares references, so a new
                // collection holding the same users still counts as a change.
                if (Equals(users, value))
                {
                    return;
                }
                users = value;
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged();
            }
        }

        public void UpdateFrom(IAssignee entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Team = entity.Team;
            Users = entity.Users;
            IsSynchronized = entity.IsSynchronized;
        }

        public Assignee(string id) : base(id)
        {
        }

        protected override IEnumerable<(string key, string value)> PropertiesToPrint
        {
            get
            {
                // When no team is set, the entry is still yielded, with a null value.
                yield return (nameof(Team), Team?.Name);
                // Display names are joined with commas, e.g. users A and B give "A,B"; an empty
                // collection gives an empty string.
                yield return (nameof(Users), string.Join(",", Users.Select(u => u.DisplayName)));
            }
        }
    }
}
