using System.Collections.Generic;

using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// An abstract entity that represents the history of a form field. This is used to track changes to the field's value.
    /// </summary>
    internal abstract class BaseFormFieldHistory : BaseSynchronizableEntity, IFormFieldHistory, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormFieldHistory>
    {
        /// <summary>
        /// The <see cref="IFormFieldTemplate"/>.
        /// </summary>
        private IFormFieldTemplate formFieldTemplate;

        /// <summary>
        /// The <see cref="IUser"/> that created this history.
        /// </summary>
        private IUser createdByUser;

        /// <summary>
        /// The <see cref="ITeam"/> that created this history.
        /// </summary>
        private ITeam createdByTeam;

        /// <summary>
        /// The <see cref="IFormFieldHistoryMetaData"/>.
        /// </summary>
        private IFormFieldHistoryMetaData metaData;

        /// <summary>
        /// The raw value.
        /// </summary>
        private string rawValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseFormFieldHistory"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public BaseFormFieldHistory(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public IFormFieldTemplate FormFieldTemplate
        {
            get => this.formFieldTemplate;
            set
            {
                // Equals compares references unless the template overrides it, so assigning an
                // equal but distinct instance still raises notifications.
                if (Equals(this.formFieldTemplate, value))
                {
                    return;
                }

                this.formFieldTemplate = value;

                // PropertiesToPrint includes the template, so listeners of the printed summary are
                // told before the property itself changes.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.FormFieldTemplate));
            }
        }

        /// <inheritdoc />
        public IUser CreatedByUser
        {
            get => this.createdByUser;
            set
            {
                if (Equals(this.createdByUser, value))
                {
                    return;
                }

                this.createdByUser = value;

                this.RaisePropertyChanged(nameof(this.CreatedByUser));
            }
        }

        /// <inheritdoc />
        public ITeam CreatedByTeam
        {
            get => this.createdByTeam;
            set
            {
                if (Equals(this.createdByTeam, value))
                {
                    return;
                }

                this.createdByTeam = value;

                this.RaisePropertyChanged(nameof(this.CreatedByTeam));
            }
        }

        /// <inheritdoc />
        public IFormFieldHistoryMetaData MetaData
        {
            get => this.metaData;
            set
            {
                if (Equals(this.metaData, value))
                {
                    return;
                }

                this.metaData = value;

                this.RaisePropertyChanged(nameof(this.MetaData));
            }
        }

        /// <inheritdoc />
        public string RawValue
        {
            get => this.rawValue;
            set
            {
                // Ordinal comparison means a value differing only in case or culture still counts
                // as a change and raises a notification.
                if (string.Equals(this.rawValue, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.rawValue = value;

                this.RaisePropertyChanged(nameof(this.RawValue));
            }
        }

        /// <inheritdoc />
        public virtual void UpdateFrom(IFormFieldHistory entity)
        {
            // Each setter skips unchanged values, so copying a synchronised record only raises
            // notifications for the properties that actually differ.
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.FormFieldTemplate = entity.FormFieldTemplate;
            this.CreatedByUser = entity.CreatedByUser;
            this.CreatedByTeam = entity.CreatedByTeam;
            // The metadata object is assigned as is, so this instance and the source share the
            // same metadata afterwards.
            this.MetaData = entity.MetaData;
            this.RawValue = entity.RawValue;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            (nameof(this.FormFieldTemplate), this.FormFieldTemplate?.ToString()),
        };

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
