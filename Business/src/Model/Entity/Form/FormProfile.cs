/*
 * Holds a form profile: its title, a form template code, its author user and team, and created and
 * received timestamps. Setters compare old and new values, storing and notifying only on a
 * difference. Strings are compared ordinally and timestamps by instant. Title and FormTemplateCode
 * both appear in the printable summary, so changing either also notifies PropertiesToPrint.
 * UpdateFrom copies all six values from another profile through the setters.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Form
{
    internal class FormProfile : BaseEntity, IFormProfile, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormProfile>
    {
        private DateTimeOffset createdDate;

        private DateTimeOffset receivedDate;

        private IUser createdByUser;

        private ITeam createdByTeam;

        private string formTemplateCode;

        private string title;

        public FormProfile(string id)
            : base(id)
        {

        }

        #region General Properties

        public DateTimeOffset CreatedDate
        {
            get
            {
                return createdDate;
            }

            set
            {
                // Compares instants, not offsets, so the same moment given in another offset
                // leaves the stored value and its offset unchanged.
                if (DateTimeOffset.Equals(createdDate, value))
                {
                    return;
                }

                createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        public DateTimeOffset ReceivedDate
        {
            get
            {
                return receivedDate;
            }

            set
            {
                if (DateTimeOffset.Equals(receivedDate, value))
                {
                    return;
                }

                receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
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

        public string FormTemplateCode
        {
            get
            {
                return formTemplateCode;
            }

            set
            {
                // Ordinal, case-sensitive comparison: "ab" and "AB" are different codes. A null
                // value compares equal only to null.
                if (string.Equals(formTemplateCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                formTemplateCode = value;
                // The printed summary reads this code, so its listeners must hear about the change
                // as well.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(FormTemplateCode));
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }

                title = value;
                // Title is also part of the printed summary.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(Title));
            }
        }

        #endregion

        #region Navigation Properties



        #endregion

        #region Mapping

        /// <summary>
        /// Only values that differ raise notices. A source with identical values leaves this
        /// profile untouched and silent.
        /// </summary>
        public void UpdateFrom(IFormProfile entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            FormTemplateCode = entity.FormTemplateCode;
            Title = entity.Title;
        }

        #endregion

        /// <summary>
        /// Yields two pairs in fixed order, Title then FormTemplateCode; either text may be null.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[] { (nameof(Title), Title), (nameof(FormTemplateCode), FormTemplateCode) };


    }
}
