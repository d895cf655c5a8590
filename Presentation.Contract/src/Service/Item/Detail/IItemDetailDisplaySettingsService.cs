using System.Threading.Tasks;

namespace Presentation.Contract.Service.Item.Detail
{
    /// <summary>
    /// This interface declares methods for item detail settings.
    /// </summary>
    public interface IItemDetailDisplaySettingsService
    {
        /// <summary>
        /// Gets the item detail settings asynchronously.
        /// </summary>
        /// <returns>item detail settings</returns>
        Task<Settings> GetSettingsAsync();

        /// <summary>
        /// Saves the item detail settings asynchronously.
        /// </summary>
        /// <param name="settings">item detail settings to be saved</param>
        Task SaveAsync(Settings settings);
    }
}
