/*
 * Holds one form record as a change-notifying entity. Each property setter stores its value and
 * raises a change notice only when the new value differs. UpdateFrom copies another IForm's values
 * through those setters, so only the fields that actually change send notices. The printable
 * summary shows only the form template, so changing the template also raises a notice for
 * PropertiesToPrint.
 */
using System.Collections.Generic;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

namespace Business.Model.Entity.Form
{
    internal class Form : BaseSynchronizableEntity, IForm, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IForm>
    {
        private IFormProfile formProfile;

        private IFormTemplate formTemplate;

        private IUser createdByUser;

        private ITeam createdByTeam;

        private decimal rank;

        public Form(string id)
            : base(id)
        {

        }

        #region General Properties

        public IFormProfile FormProfile
        {
            get
            {
                return formProfile;
            }

            set
            {
                // Equal values return early, so reassigning the same profile raises no notice.
                if (Equals(formProfile, value))
                {
                    return;
                }

                formProfile = value;
                RaisePropertyChanged(nameof(FormProfile));
            }
        }

        public IFormTemplate FormTemplate
        {
            get
            {
                return formTemplate;
            }

            set
            {
                if (Equals(formTemplate, value))
                {
                    return;
                }

                formTemplate = value;
                // PropertiesToPrint is built from FormTemplate, so listeners of the printed
                // summary are told first, then listeners of the template itself.
                RaisePropertyChanged(nameof(PropertiesToPrint));
                RaisePropertyChanged(nameof(FormTemplate));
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

        public decimal Rank
        {
            get
            {
                return rank;
            }

            set
            {
                // decimal equality ignores scale: with rank 1.0m, assigning 1.00m counts as equal,
                // so the stored scale stays 1.0m and no notice is raised.
                if (decimal.Equals(rank, value))
                {
                    return;
                }
                
                rank = value;
                RaisePropertyChanged(nameof(Rank));
            }
        }

        #endregion

        #region Navigation Properties
        


        #endregion

        #region Mapping

        /// <summary>
        /// Each value goes through its setter, so only changed fields raise notices. CreatedDate
        /// and ReceivedDate are inherited properties. IsSynchronized is not copied here.
        /// </summary>
        public void UpdateFrom(IForm entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            FormProfile = entity.FormProfile;
            FormTemplate = entity.FormTemplate;
            CreatedByUser = entity.CreatedByUser;
            CreatedByTeam = entity.CreatedByTeam;
            Rank = entity.Rank;
        }

        #endregion

        /// <summary>
        /// Yields the single pair (FormTemplate, text); the text is null when no template is set.
        /// </summary>
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[] { (nameof(FormTemplate), FormTemplate?.ToString()) };


    }
}
