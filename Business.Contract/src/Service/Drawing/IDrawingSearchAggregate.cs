namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Provides drawing search results.
    /// </summary>
    public interface IDrawingSearchAggregate : IAggregate<Model.Drawing.IDrawing>
    {
        /// <summary>
        ///     The matching drawing.
        /// </summary>
        Model.Drawing.IDrawing Drawing { get; }
    }
}
