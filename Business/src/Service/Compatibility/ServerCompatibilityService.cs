/*
 * Exposes the server's app-compatibility data to the business layer. The REST result is wrapped in
 * a private adapter that implements the business IAppCompatibility interface and forwards the
 * minimum app versions dictionary.
 */
using System;
using Business.Contract.Service.Compatibility;
using JetBrains.Annotations;
using Common.Extension;
using Data.RestApi.Contract.Service.Compatibility;

namespace Business.Service.Compatibility
{
    public class ServerCompatibilityService : IServerCompatibilityService
    {
        private readonly IRestApiCompatibilityService _compatibilityService;

        public ServerCompatibilityService([NotNull] IRestApiCompatibilityService compatibilityService)
        {
            compatibilityService.AssertNotNull(nameof(compatibilityService));

            _compatibilityService = compatibilityService;
        }

        /// <summary>
        /// The optional cancellation token is forwarded unchanged, including null.
        /// </summary>
        public async System.Threading.Tasks.Task<Business.Contract.Service.Compatibility.IAppCompatibility> GetAppCompatibilityAsync(System.Threading.CancellationToken? cancellationToken = null)
        {
            return new AppCompatibilityAdapter(await _compatibilityService.GetAppCompatibilityAsync(cancellationToken));
        }

        private class AppCompatibilityAdapter : Business.Contract.Service.Compatibility.IAppCompatibility
        {
            private readonly Data.RestApi.Contract.Service.Compatibility.IAppCompatibility _dataAppCompatibility;

            public AppCompatibilityAdapter([NotNull] Data.RestApi.Contract.Service.Compatibility.IAppCompatibility dataAppCompatibility)
            {
                dataAppCompatibility.AssertNotNull(nameof(dataAppCompatibility));

                _dataAppCompatibility = dataAppCompatibility;
            }

            /// <summary>
            /// Reads through to the wrapped object on each access instead of copying the value at
            /// construction, so callers see whatever that object currently returns.
            /// </summary>
            public System.Collections.Generic.IDictionary<string, string> MinimumAppVersions => _dataAppCompatibility.MinimumAppVersions;
        }
    }
}
