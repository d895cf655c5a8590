using Business.Contract.Model.Drawing;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Provides search results.
    /// </summary>
    public interface ILocationSearchAggregate : IAggregate<Model.Location.ILocation>
    {
        /// <summary>
        ///     The matching location.
        /// </summary>
        Model.Location.ILocation Location { get; }

        /// <summary>
        ///     The parent drawing (for context).
        /// </summary>
        IDrawing Drawing { get; }
    }
}
