using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Contains location information.
    /// </summary>
    public interface ILocationAggregate : IAggregate<ILocation>
    {
        /// <summary>
        ///     Drawing.
        /// </summary>
        IDrawing Drawing { get; }

        /// <summary>
        ///     Location.
        /// </summary>
        ILocation Location { get; }
    }
}
