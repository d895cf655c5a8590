/*
 * Reads the user's support configurations and adds new ones. The add method is generic over the
 * configuration payload type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Support.Configuration;

namespace Business.Contract.Service.Support
{
    public interface ISupportConfigurationService
    {
        Task<IEnumerable<ISupportConfiguration>> GetUserSupportConfigurationsAsync();

        /// <summary>
        /// TConfiguration types the payload inside SupportConfigurationInfo.
        /// </summary>
        Task AddUserSupportConfigurationsAsync<TConfiguration>(SupportConfigurationInfo<TConfiguration> configurationInfo);
    }
}
