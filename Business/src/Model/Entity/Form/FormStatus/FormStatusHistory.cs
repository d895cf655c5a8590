/*
 * Records one change of a form's status: the new status, the user and team behind it, a note, and
 * its dates. Each setter here stores a value and notifies only when the value differs. UpdateFrom
 * copies an incoming entry through those setters, so the four properties set here notify only when
 * they change. The printed summary holds only the status, so assigning a different status also
 * raises the summary notice.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Form.FormStatus
{
    internal partial class FormStatusHistory : BaseSynchronizableEntity, IFormStatusHistory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormStatusHistory>
    {
        /// <summary>
        /// The creating user and team are compared with Equals, so how they match depends on their
        /// own equality.
        /// </summary>
        private IUser createdByUser;
        private ITeam createdByTeam;
        private string note;
        private IFormStatus formStatus;

        /// <inheritdoc />
        public FormStatusHistory(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public IUser CreatedByUser
        {
            get => createdByUser;
            set
            {
                // Static Equals treats two nulls as equal and a null against a non-null as a
                // change, and otherwise defers to the stored value's own Equals.
                if (Equals(createdByUser, value)) return;
                createdByUser = value;
                RaisePropertyChanged(nameof(CreatedByUser));
            }
        }

        /// <inheritdoc />
        public ITeam CreatedByTeam
        {
            get => createdByTeam;
            set
            {
                if (Equals(createdByTeam, value)) return;
                createdByTeam = value;
                RaisePropertyChanged(nameof(CreatedByTeam));
            }
        }

        /// <inheritdoc />
        public IFormStatus FormStatus
        {
            get => formStatus;
            set
            {
                if (Equals(formStatus, value)) return;
                formStatus = value;
                // The status appears in the printed summary, so a new status raises the summary
                // notice before its own.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(FormStatus));
            }
        }

        /// <inheritdoc />
        public string Note
        {
            get => note;
            set
            {
                if (string.Equals(note, value, System.StringComparison.Ordinal)) return;
                note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        /// <inheritdoc />
        public void UpdateFrom(IFormStatusHistory entity)
        {
            // The two dates are copied first, then the four properties set above, each through its
            // setter; a null entity throws before any field changes.
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            // A different status raises the summary notice as well, since PropertiesToPrint prints
            // FormStatus, and a null status prints as a null value.
            FormStatus = entity.FormStatus;
            Note = entity.Note;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            ("FormStatus", FormStatus?.ToString())
        };

        /// <inheritdoc />
        string EntitySynchronizer.Contract.Entity.IEntity.Id => base.Id;
    }
}
