namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing drill down information.
    /// </summary>
    public interface IDrawingDrillDownAggregate : IAggregate<Model.Drawing.IDrawing>
    {
        /// <summary>
        ///     Drawing.
        /// </summary>
        Model.Drawing.IDrawing Drawing { get; }

        /// <summary>
        ///     Drawing drill down.
        /// </summary>
        Model.DrillDown.IDrillDown DrillDown { get; }
    }
}
