/*
 * Reads and writes the current user's support configurations through the REST API support service.
 * A delegate translates between the business and API models. Adding splits the info into a type
 * and a configuration before sending it. Reading converts each returned item and drops any that
 * fail to convert.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Common.Extension;
using Data.RestApi.Contract.Service.Support;

namespace Business.Service.Support
{
    internal class SupportConfigurationService : ISupportConfigurationService
    {
        private readonly IRestApiSupportService _restApiSupportService;
        private readonly ISupportConfigurationServiceDelegate _supportConfigurationServiceDelegate;

        public SupportConfigurationService(
            IRestApiSupportService restApiSupportService,
            ISupportConfigurationServiceDelegate supportConfigurationServiceDelegate)
        {
            restApiSupportService.AssertNotNull(nameof(restApiSupportService));
            supportConfigurationServiceDelegate.AssertNotNull(nameof(supportConfigurationServiceDelegate));

            _restApiSupportService = restApiSupportService;
            _supportConfigurationServiceDelegate = supportConfigurationServiceDelegate;
        }

        public Task AddUserSupportConfigurationsAsync<TConfiguration>(
            SupportConfigurationInfo<TConfiguration> configurationInfo)
        {
            // Item1 is the configuration type and Item2 the configuration; both are passed to the
            // API call.
            var result = _supportConfigurationServiceDelegate.ExtractConfigurationInfo(configurationInfo);
            var type = result.Item1;
            var configuration = result.Item2;

            return _restApiSupportService.AddCurrentUserConfigurationAsync(type, configuration);
        }

        public async Task<IEnumerable<ISupportConfiguration>> GetUserSupportConfigurationsAsync()
        {
            var configurations = await _restApiSupportService.GetCurrentUserConfigurationsAsync();
            // ToList runs the conversion immediately, so an item that fails is left out of the
            // list now rather than failing later during enumeration.
            return configurations
                .Select(ConvertToBusiness)
                .Where(x => x != null).ToList();
        }

        private ISupportConfiguration ConvertToBusiness(Data.RestApi.Contract.Model.Support.ISupportConfiguration configuration)
        {
            try
            {
                return _supportConfigurationServiceDelegate.
                    ConvertToBusinessSupportConfiguration(configuration);
            }
            catch
            {
                // Any exception from the delegate becomes null, which the caller filters out; the
                // error itself is discarded.
                return default;
            }
        }
    }
}
