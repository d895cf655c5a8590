using System.Threading.Tasks;

namespace Presentation.Contract.Service.Drawing
{
    /// <summary>
    /// This interface declares methods for drawing settings.
    /// </summary>
    public interface IDrawingDisplaySettingsService
    {
        /// <summary>
        /// Gets the drawing settings asynchronously.
        /// </summary>
        /// <returns>drawing settings</returns>
        Task<Settings> GetSettingsAsync();

        /// <summary>
        /// Saves the drawing settings asynchronously.
        /// </summary>
        /// <param name="settings">drawing settings to be saved</param>
        Task SaveAsync(Settings settings);
    }
}
