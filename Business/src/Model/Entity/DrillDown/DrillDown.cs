/*
 * Holds a drill-down that ties an IDrawing to a PointD position, along with who created it and
 * when. Each setter checks the new value against the stored field and returns early when they are
 * equal. Otherwise it stores the value and raises a change notification through the base class.
 * UpdateFrom copies another IDrillDown's values through these same setters, so only the properties
 * that actually differ raise events. PropertiesToPrint supplies the coordinates and linked drawing
 * as key/value text to the base class.
 */
using System;
using System.Collections.Generic;

using Business.Contract.Model.DrillDown;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;

using Common.Drawing;

using EntitySynchronizer.Contract.Entity;

namespace Business.Model.Entity.DrillDown
{
    /// <summary>
    /// Meets ISynchronizableEntity through UpdateFrom, and the explicit IEntity.Id at the end
    /// forwards to the base Id.
    /// </summary>
    internal class DrillDown : BaseEntity, IDrillDown, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IDrillDown>
    {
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
        /// The <see cref="IDrawing"/>.
        /// </summary>
        private IDrawing linkedDrawing;

        /// <summary>
        /// The <see cref="PointD"/>.
        /// </summary>
        private PointD coordinates;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillDown"/> class.
        /// </summary>
        /// <param name="id">The Id of the new instance.</param>
        public DrillDown(string id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public DateTimeOffset CreatedDate
        {
            get => this.createdDate;
            set
            {
                // DateTimeOffset.Equals compares instants, not offsets, so 10:00+02:00 and
                // 08:00+00:00 count as equal; the old value and its offset are kept and no event
                // is raised.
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
                // The static object.Equals returns true for the same reference or two nulls, so
                // assigning null over null raises nothing; otherwise the stored user's own Equals
                // decides.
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
        public IDrawing LinkedDrawing
        {
            get => this.linkedDrawing;
            set
            {
                if (Equals(this.linkedDrawing, value))
                {
                    return;
                }

                this.linkedDrawing = value;

                // Both LinkedDrawing and Coordinates feed PropertiesToPrint, so their setters
                // raise its name as well, letting listeners of the printed form refresh.
                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.LinkedDrawing));
            }
        }

        /// <inheritdoc />
        public PointD Coordinates
        {
            get => this.coordinates;
            set
            {
                // The default comparer leaves equality to however PointD defines it, so a value
                // that PointD treats as equal does not replace the stored point.
                if (EqualityComparer<PointD>.Default.Equals(this.coordinates, value))
                {
                    return;
                }

                this.coordinates = value;

                this.RaisePropertyChanged(nameof(this.PropertiesToPrint));
                this.RaisePropertyChanged(nameof(this.Coordinates));
            }
        }

        /// <inheritdoc />
        public void UpdateFrom(IDrillDown entity)
        {
            // Because each line goes through a setter, one call can raise several events,
            // including PropertiesToPrint twice when both the drawing and coordinates change; a
            // null entity throws before anything is copied.
            this.CreatedDate = entity.CreatedDate;
            this.ReceivedDate = entity.ReceivedDate;
            this.CreatedByUser = entity.CreatedByUser;
            this.CreatedByTeam = entity.CreatedByTeam;
            this.LinkedDrawing = entity.LinkedDrawing;
            this.Coordinates = entity.Coordinates;
        }

        /// <inheritdoc />
        protected override IEnumerable<(string key, string value)> PropertiesToPrint => new[]
        {
            (nameof(this.Coordinates), this.Coordinates.ToString()),
            (nameof(this.LinkedDrawing), this.LinkedDrawing?.ToString()),
        };

        /// <inheritdoc />
        string IEntity.Id => this.Id;
    }
}
