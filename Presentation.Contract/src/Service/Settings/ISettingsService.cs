using System.Threading.Tasks;

namespace Presentation.Contract.Service.Settings
{
	/// <summary>
	/// This interface declares methods for settings.
	/// </summary>
	public interface ISettingsService
    {
		/// <summary>
		/// Gets the settings asynchronously.
		/// </summary>
		/// <returns>settings</returns>
		Task<Settings> GetSettingsAsync();

		/// <summary>
		/// Saves the settings asynchronously.
		/// </summary>
		/// <param name="settings">settings to be saved</param>
		Task SaveAsync(Settings settings);
    }
}
