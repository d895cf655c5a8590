using Business.Contract.Model.Process;

namespace Business.Contract.Service.Drawing
{
    /// <summary>
    ///     Contains drawing process information.
    /// </summary>
    public interface IDrawingProcessAggregate : IDrawingLocationAggregate
    {
        /// <summary>
        ///     Process.
        /// </summary>
        IProcess Process { get; }

        /// <summary>
        ///     Latest process virtual status.
        /// </summary>
        IProcessVirtualStatus LatestProcessVirtualStatus { get; }
    }
}
