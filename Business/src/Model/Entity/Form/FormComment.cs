/*
 * Holds one comment on a form: its text, an optional parent comment it replies to, its author user
 * and team, and the users it mentions. Setters raise a change notice only when a value differs.
 * UpdateFrom copies another comment in, then replaces the mention list and always raises a
 * MentionedUsers notice. The mention list is exposed twice: MentionedUserList for internal
 * mutation and MentionedUsers as a read-only view of the same list instance.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Form
{
    internal class FormComment : BaseSynchronizableEntity, IFormComment, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormComment>
    {
        private IFormComment replyToComment;

        private IUser createdByUser;

        private ITeam createdByTeam;

        private string value;

        private List<IUser> mentionedUserList;

        public FormComment(string id)
            : base(id)
        {
            // Starts with an empty list, so MentionedUserList and MentionedUsers are non-null
            // after construction.
            MentionedUserList = new List<IUser>();
        }

        #region General Properties

        public IFormComment ReplyToComment
        {
            get
            {
                return replyToComment;
            }

            set
            {
                if (Equals(replyToComment, value))
                {
                    return;
                }

                replyToComment = value;
                RaisePropertyChanged(nameof(ReplyToComment));
            }
        }

        public IUser CreatedByUser
        {
            get
            {
                return createdByUser;
            }

            set
            {
                if (Equals(createdByUser, value))
                {
                    return;
                }

                createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        public ITeam CreatedByTeam
        {
            get
            {
                return createdByTeam;
            }

            set
            {
                if (Equals(createdByTeam, value))
                {
                    return;
                }

                createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        public string Value
        {
            get
            {
                return value;
            }

            set
            {
                // Ordinal comparison, so "ok" and "OK" count as different and the change is
                // stored.
                if (string.Equals(this.value, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        public List<IUser> MentionedUserList
        {
            get
            {
                return mentionedUserList;
            }

            private set
            {
                if (Equals(mentionedUserList, value))
                {
                    return;
                }

                mentionedUserList = value;
                // MentionedUsers returns this same list, so its listeners are notified together
                // with the list's own.
                RaisePropertyChanged(nameof(MentionedUsers));
                RaisePropertyChanged(nameof(MentionedUserList));
            }
        }

        #endregion

        #region Navigation Properties



        #endregion

        public IReadOnlyList<IUser> MentionedUsers => MentionedUserList;


        #region Mapping

        /// <summary>
        /// Copies every field through its setter. The existing mention list is cleared in place
        /// first, so anyone holding the old instance sees it empty. Example: current [A, B] and
        /// source null leaves the same, now-empty list and the setter never runs. Source [C]
        /// assigns a new list [C], whose setter raises both list notices.
        /// </summary>
        public void UpdateFrom(IFormComment entity)
        {
            IsSynchronized = entity.IsSynchronized;
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            ReplyToComment = entity.ReplyToComment;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Value = entity.Value;
            IsSynchronized = entity.IsSynchronized;
            MentionedUserList.Clear();
            if (entity.MentionedUsers != null)
            {
                MentionedUserList = new List<IUser>(entity.MentionedUsers);
            }

            // Raised unconditionally because clearing in place does not go through the setter.
            // Without it, a null-source update would empty the list silently.
            RaisePropertyChanged(new PropertyChangedEventArgs(nameof(MentionedUsers)));
        }

        #endregion
    }
}
