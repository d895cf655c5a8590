using System.Threading.Tasks;

namespace Presentation.Contract.Service.Debug
{
    /// <summary>
    /// This interface declares methods for debug settings.
    /// </summary>
    public interface IDebugSettingsService
    {
        /// <summary>
        /// Gets the debug settings asynchronously.
        /// </summary>
        /// <returns>Debug settings</returns>
        Task<Settings> GetSettingsAsync();

        /// <summary>
        /// Saves the debug settings asynchronously.
        /// </summary>
        /// <param name="settings">Debug settings to be saved</param>
        Task SaveAsync(Settings settings);
    }
}
