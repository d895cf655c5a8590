using System;
using System.Collections.Generic;

using Business.Contract.Model.Form.Field;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Form.Field
{
    /// <summary>
    /// An entity that represents the definition of a <see cref="IFormFieldHistory"/>.
    /// </summary>
    internal class FormFieldTemplate : BaseEntity, IFormFieldTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IFormFieldTemplate>
    {
        /// <summary>
        /// Value indicating whether or not this field need to have a value assigned.
        /// </summary>
        private bool isMandatory;

        /// <summary>
        /// The created date of the Form that this template belongs to. This is used in version control.
        /// </summary>
        private DateTimeOffset createdDate;

        /// <summary>
        /// The received date of the Form that this template belongs to. This is used in version control.
        /// </summary>
        private DateTimeOffset receivedDate;

        /// <summary>
        /// The type of content that this field contains.
        /// </summary>
        private FormFieldTemplateContentType contentType;

        /// <summary>
        /// The data type that this field stores.
        /// </summary>
        private FormFieldTemplateDataType dataType;

        /// <summary>
        /// The meta data of this field.
        /// </summary>
        private IFormFieldTemplateMetaData metaData;

        /// <summary>
        /// The page number that this field should appear at for a print friendly version.
        /// </summary>
        private int page;

        /// <summary>
        /// The field boxes to fill in/tick on a print friendly version.
        /// </summary>
        private IReadOnlyCollection<FormFieldTemplateFieldBox> fieldBoxes;

        /// <summary>
        /// The tags on this field.
        /// </summary>
        private IReadOnlyCollection<string> tags;

        /// <summary>
        /// The property that this field contains which can be used to calculate calculated fields.
        /// </summary>
        private string property;

        /// <summary>
        /// The version reference.
        /// </summary>
        private string versionReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormFieldTemplate" /> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public FormFieldTemplate(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public bool IsMandatory
        {
            get => this.isMandatory;
            set
            {
                // Every setter returns early on an unchanged value, so no notification is raised
                // for writes that change nothing.
                if (this.isMandatory == value)
                {
                    return;
                }

                this.isMandatory = value;

                this.RaisePropertyChanged(nameof(this.IsMandatory));
            }
        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => this.createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, so the same moment given with a
                // different offset is treated as unchanged and the stored offset is kept.
                if (DateTimeOffset.Equals(this.createdDate, value))
                {
                    return;
                }

                this.createdDate = value;

                this.RaisePropertyChanged(nameof(this.CreatedDate));
            }
        }

        /// <inheritdoc />
        public DateTimeOffset ReceivedDate
        {
            get => this.receivedDate;
            set
            {
                if (DateTimeOffset.Equals(this.receivedDate, value))
                {
                    return;
                }

                this.receivedDate = value;

                this.RaisePropertyChanged(nameof(this.ReceivedDate));
            }
        }

        /// <inheritdoc />
        public FormFieldTemplateContentType ContentType
        {
            get => this.contentType;
            set
            {
                if (this.contentType == value)
                {
                    return;
                }

                this.contentType = value;

                // ContentType appears in PropertiesToPrint, so the printed summary is announced as
                // changed as well.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.ContentType));
            }
        }

        /// <inheritdoc />
        public FormFieldTemplateDataType DataType
        {
            get => this.dataType;
            set
            {
                if (this.dataType == value)
                {
                    return;
                }

                this.dataType = value;

                this.RaisePropertyChanged(nameof(this.DataType));
            }
        }

        /// <inheritdoc />
        public IFormFieldTemplateMetaData MetaData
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
        public int Page
        {
            get => this.page;
            set
            {
                if (this.page == value)
                {
                    return;
                }

                this.page = value;

                // Page appears in PropertiesToPrint, so the printed summary is announced as
                // changed as well.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.Page));
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<FormFieldTemplateFieldBox> FieldBoxes
        {
            get => this.fieldBoxes;
            set
            {
                // Collections are compared by reference, so a new collection with the same items
                // still raises a notification, while changes made inside the same collection raise
                // none.
                if (Equals(this.fieldBoxes, value))
                {
                    return;
                }

                this.fieldBoxes = value;

                this.RaisePropertyChanged(nameof(this.FieldBoxes));
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<string> Tags
        {
            get => this.tags;
            set
            {
                if (Equals(this.tags, value))
                {
                    return;
                }

                this.tags = value;

                this.RaisePropertyChanged(nameof(this.Tags));
            }
        }

        /// <inheritdoc />
        public string Property
        {
            get => this.property;
            set
            {
                if (string.Equals(this.property, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.property = value;

                // Property appears in PropertiesToPrint, so the printed summary is announced as
                // changed as well.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.Property));
            }
        }

        /// <inheritdoc />
        public string VersionReference
        {
            get => this.versionReference;
            set
            {
                if (string.Equals(this.versionReference, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.versionReference = value;

                this.RaisePropertyChanged(nameof(this.VersionReference));
            }
        }

        /// <inheritdoc />
        public void UpdateFrom(IFormFieldTemplate entity)
        {
            // All eleven properties are copied. Metadata and collections are taken by reference,
            // so they are shared with the source entity.
            this.IsMandatory = entity.IsMandatory;
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.ContentType = entity.ContentType;
            this.DataType = entity.DataType;
            this.MetaData = entity.MetaData;
            this.Page = entity.Page;
            this.FieldBoxes = entity.FieldBoxes;
            this.Tags = entity.Tags;
            this.Property = entity.Property;
            this.VersionReference = entity.VersionReference;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            (nameof(this.ContentType), this.ContentType.ToString()),
            (nameof(this.Property), this.Property),
            (nameof(this.Page), this.Page.ToString()),
        };

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
