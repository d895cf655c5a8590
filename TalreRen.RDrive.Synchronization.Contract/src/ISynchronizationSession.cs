/*
 * Identifies one synchronization session, its installation, and its client and server metadata.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationSession
    {
        string Id { get; }
        string InstallationId { get; }
        ISynchronizationSessionMetaData MetaData { get; }
    }
}
