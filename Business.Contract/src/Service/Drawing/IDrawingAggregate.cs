namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing information.
    /// </summary>
    public interface IDrawingAggregate : IAggregate<Model.Drawing.IDrawing>
    {
        /// <summary>
        ///     Drawing.
        /// </summary>
        Model.Drawing.IDrawing Drawing { get; }

        /// <summary>
        ///     Drawing set.
        /// </summary>
        Model.Drawing.IDrawingSet DrawingSet { get; }
    }
}
