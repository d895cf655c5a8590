/*
 * Extends IFileConfiguration with a SasUri string.
 */
namespace TalreRen.RDrive.Synchronization.Implementation.Storage
{
    internal interface IAzureFileConfiguration : Contract.Storage.IFileConfiguration
    {
        string SasUri { get; }
    }
}
