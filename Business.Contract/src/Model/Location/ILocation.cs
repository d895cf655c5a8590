using Common.Drawing;
using System.Collections.Generic;
using Business.Contract.Model.Preset;

namespace Business.Contract.Model.Location
{
    /// <summary>
    /// A place in a project to which issues and processes are attached.
    /// </summary>
    public interface ILocation : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
    {
        /// <summary>
        /// Nullable number of the location.
        /// </summary>
        int? ClientId { get; }

        /// <summary>
        /// Gets the geographical coordinates of the location.  The geographicalCoordinates type represents X and Y coordinates.
        /// </summary>
        PointD Coordinates { get; }

        /// <summary>
        /// Reference to the location in an outside system.
        /// </summary>
        string ExternalReference { get; }

        /// <summary>
        /// Name of the location.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Free tags on the location.
        /// </summary>
        IReadOnlyCollection<string> Tags { get; }
    }
}
