using System;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares members for webview configuration.
    /// </summary>
    public interface IWebViewConfigurationProvider
    {
        /// <summary>
        /// Gets whether webview debugging is enabled.
        /// </summary>
        bool IsWebViewDebuggingEnabled { get; }

        /// <summary>
        /// Gets resource server base url.
        /// </summary>
        /// <returns>String representing resource server base url</returns>
        string GetResourceServerBaseUrl();

        /// <summary>
        /// Gets whether caching should be used for the passed url.
        /// </summary>
        /// <param name="url">Url to search for inside the collected urls.</param>
        /// <returns><see langword="true" /> if caching should be used for the url; otherwise, <see langword="false" />.<br />
        /// If the url doesn't contain base resource server url also -> return false.
        /// </returns>
        bool UseCachingForUrl(string url);
    }
}
