/*
 * Exposes the project archive password as a read-only string property.
 */
namespace Business.Service.Project
{
    internal interface IProjectArchivePasswordProvider
    {
        string ProjectArchivePassword { get; }
    }
}
