/*
 * Splits a typed support configuration info into a provider name and a property dictionary, and
 * converts a REST support configuration into the business one. Both types named
 * ISupportConfiguration are written fully qualified because they share that name.
 */
using Business.Contract.Model.Support;
using Business.Contract.Service.Support;

namespace Business.Service.Support
{
    internal interface ISupportConfigurationServiceDelegate
    {
        (string provider, System.Collections.Generic.IDictionary<string, object> properties)
            ExtractConfigurationInfo<TConfiguration>(SupportConfigurationInfo<TConfiguration> configurationInfo);

        Business.Contract.Model.Support.Configuration.ISupportConfiguration ConvertToBusinessSupportConfiguration(
            Data.RestApi.Contract.Model.Support.ISupportConfiguration configuration
        );
    }
}
