using System.Threading.Tasks;

namespace Presentation.Contract.Service.Media
{
    /// <summary>
    /// This interface declares methods for camera settings.
    /// </summary>
    public interface ICameraSettingsService
    {
        /// <summary>
        /// Gets the camera settings asynchronously.
        /// </summary>
        /// <returns>camera settings</returns>
        Task<Settings> GetSettingsAsync();

        /// <summary>
        /// Saves the camera settings asynchronously.
        /// </summary>
        /// <param name="settings">camera settings to be saved</param>
        Task SaveAsync(Settings settings);
    }
}
