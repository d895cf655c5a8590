/*
 * Optional pull tuning; MaxChunkSize may be null when no value is given.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface IPullDataConfiguration
    {
        int? MaxChunkSize { get; }
    }
}
