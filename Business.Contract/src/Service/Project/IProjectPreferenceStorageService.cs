using Common.Contract.Storage;

namespace Business.Contract.Service.Project
{
    /// <summary>
    /// Keeps the user's preferences of the current project, one text value a key.
    /// </summary>
    public interface IProjectPreferenceStorageService : IStorageService<string, string>
    {
    }
}
