/*
 * Asynchronously loads and saves the web-view configuration override settings.
 */
namespace Presentation.ViewModel.Debug
{
    using System.Threading.Tasks;

    public interface IWebViewConfigurationOverridingService
    {
        Task<WebViewConfigurationOverrideSettings> GetSettingsAsync();

        Task SaveAsync(WebViewConfigurationOverrideSettings settings);
    }
}
