using System;
using System.Collections.Generic;

using Business.Contract.Model.Drawing;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.Drawing
{
    /// <summary>
    /// An entity that represents a drawing within a drawing set.
    /// </summary>
    internal class Drawing : BaseEntity, IDrawing, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDrawing>
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        private bool isDefault;

        /// <summary>
        /// The created date of the underlying database record.
        /// </summary>
        private DateTimeOffset createdDate;

        /// <summary>
        /// The received date of the underlying database record.
        /// </summary>
        private DateTimeOffset receivedDate;

        /// <summary>
        /// The <see cref="IUser"/> that created this <see cref="IDrawing"/>.
        /// </summary>
        private IUser createdByUser;

        /// <summary>
        /// The <see cref="ITeam"/> that created this <see cref="IDrawing"/>.
        /// </summary>
        private ITeam createdByTeam;

        /// <summary>
        /// The drawing set to which this drawing belongs.
        /// </summary>
        private IDrawingSet drawingSet;

        /// <summary>
        /// The sort order for this drawing.
        /// </summary>
        private int sort;

        /// <summary>
        /// The title of this drawing.
        /// </summary>
        private string title;

        /// <summary>
        /// The <see cref="IResource" /> of this drawing image.
        /// </summary>
        private IResource drawingImageResource;

        /// <summary>
        /// The tags on this drawing.
        /// </summary>
        private IReadOnlyCollection<string> tags;

        /// <summary>
        /// Initializes a new instance of the <see cref="Drawing"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public Drawing(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public bool IsDefault
        {
            get => this.isDefault;
            set
            {
                // Whether this drawing is the default one in its set; the setter does not clear
                // the flag on other drawings.
                if (this.isDefault == value)
                {
                    return;
                }

                this.isDefault = value;

                this.RaisePropertyChanged(nameof(this.IsDefault));
            }
        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => this.createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, so a differing offset alone does not
                // count as a change.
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
        public IDrawingSet DrawingSet
        {
            get => this.drawingSet;
            set
            {
                // The set is compared by reference unless it overrides Equals. The drawing is not
                // added to or removed from the set here.
                if (Equals(this.drawingSet, value))
                {
                    return;
                }

                this.drawingSet = value;

                this.RaisePropertyChanged(nameof(this.DrawingSet));
            }
        }

        /// <inheritdoc />
        public int Sort
        {
            get => this.sort;
            set
            {
                // Sort is stored as given. Duplicate or negative values are not rejected and are
                // not reordered against other drawings.
                if (this.sort == value)
                {
                    return;
                }

                this.sort = value;

                this.RaisePropertyChanged(nameof(this.Sort));
            }
        }

        /// <inheritdoc />
        public string Title
        {
            get => this.title;
            set
            {
                // Ordinal comparison means a title differing only in case counts as a change.
                if (string.Equals(this.title, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.title = value;

                // Title is the only printed property, so the printed summary is announced as
                // changed before Title.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.Title));
            }
        }

        /// <inheritdoc />
        public IResource DrawingImageResource
        {
            get => this.drawingImageResource;
            set
            {
                // Resources are compared with Equals, so a distinct resource object that is equal
                // to the current one does not replace it.
                if (Equals(this.drawingImageResource, value))
                {
                    return;
                }

                this.drawingImageResource = value;

                this.RaisePropertyChanged(nameof(this.DrawingImageResource));
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<string> Tags
        {
            get => this.tags;
            set
            {
                // Tags are compared by reference, so changes made inside the same collection raise
                // no notification.
                if (Equals(this.tags, value))
                {
                    return;
                }

                this.tags = value;

                this.RaisePropertyChanged(nameof(this.Tags));
            }
        }

        /// <inheritdoc />
        public void UpdateFrom(IDrawing entity)
        {
            // Every property is copied from the synchronised record. References such as the set,
            // resource and tags are shared rather than duplicated.
            this.IsDefault = entity.IsDefault;
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.CreatedByUser = entity.CreatedByUser;
            this.CreatedByTeam = entity.CreatedByTeam;
            this.DrawingSet = entity.DrawingSet;
            this.Sort = entity.Sort;
            this.Title = entity.Title;
            this.DrawingImageResource = entity.DrawingImageResource;
            this.Tags = entity.Tags;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            (nameof(this.Title), this.Title),
        };

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
