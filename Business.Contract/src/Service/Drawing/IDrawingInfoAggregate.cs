namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing information.
    /// </summary>
    public interface IDrawingInfoAggregate : IAggregate<Model.Drawing.IDrawing>
    {
        /// <summary>
        ///     Drawing.
        /// </summary>
        Model.Drawing.IDrawing Drawing { get; }

        /// <summary>
        ///     Issue count.
        /// </summary>
        int IssueCount { get; }
    }
}
