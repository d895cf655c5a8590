/*
 * The project being synchronized, passed to the initializer and the finalizer.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{

    public interface IProject
    {
        string Id { get; }
        string Code { get; }
    }
}
