/*
 * Exposes the application preferences service to the business layer through its delegate
 * interface, passing each key listing, read and write straight through with no caching, conversion
 * or checks of its own.
 */
using System.Collections.Generic;
using ApplicationService.Contract.ApplicationPreferences;
using Business.Delegate;
using Common.Extension;

namespace Presentation.Implementation.Business.Delegate
{
    /// <inheritdoc />
    public class BusinessAppPreferencesServiceDelegate : IBusinessAppPreferencesServiceDelegate
    {
        private readonly IApplicationPreferencesService _applicationPreferencesService;

        public BusinessAppPreferencesServiceDelegate(IApplicationPreferencesService applicationPreferencesService)
        {
            // A missing preferences service fails here at construction rather than on the first
            // read or write.
            applicationPreferencesService.AssertNotNull(nameof(applicationPreferencesService));
            _applicationPreferencesService = applicationPreferencesService;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetKeys()
        {
            return _applicationPreferencesService.GetKeys();
        }

        /// <inheritdoc />
        public string GetString(string key)
        {
            // Whatever the preferences service returns for an unknown key is handed back
            // unchanged.
            return _applicationPreferencesService.GetString(key);
        }

        /// <inheritdoc />
        public void SetString(string key, string value)
        {
            _applicationPreferencesService.SetString(key, value);
        }
    }
}
