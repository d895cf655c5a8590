using Business.Contract.Model.Location;

namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing location information.
    /// </summary>
    public interface IDrawingLocationAggregate : IAggregate<Model.Drawing.IDrawing>
    {
        /// <summary>
        ///     Drawing.
        /// </summary>
        Model.Drawing.IDrawing Drawing { get; }

        /// <summary>
        ///     Location.
        /// </summary>
        ILocation Location { get; }
    }
}
