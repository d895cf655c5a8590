using System.Threading.Tasks;

namespace Presentation.Contract.Service.Media.NFC
{
    /// <summary>
    /// This interface declares methods for NFC tags settings.
    /// </summary>
    public interface INFCSettingsService
    {
        /// <summary>
        /// Gets the NFC settings asynchronously.
        /// </summary>
        /// <returns>NFC tag settings</returns>
        Task<Settings> GetSettingsAsync();

        /// <summary>
        /// Saves the NFC tag settings asynchronously.
        /// </summary>
        /// <param name="settings">NFC tag settings to be saved</param>
        Task SaveAsync(Settings settings);
    }
}
