using Business.Contract.Model.Process;

namespace Business.Contract.Service.Location
{
    /// <summary>
    ///     Contains location process information.
    /// </summary>
    public interface ILocationProcessAggregate : ILocationAggregate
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
