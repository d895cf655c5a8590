/*
 * Routes support configuration conversions to the first injected converter whose CanConvert
 * accepts the provider. Converting to the business model matches on the API's provider string, and
 * extracting configuration info matches on the business SupportProvider value. When no converter
 * matches, an Exception naming the provider is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Support.Configuration;
using Business.Contract.Service.Support;
using Business.Service.Support;
using Common.Extension;
using IDeviceSupportConfiguration = Data.RestApi.Contract.Model.Support.ISupportConfiguration;

namespace Business.Implementation.Service.Support
{
    internal class SupportConfigurationServiceDelegate : ISupportConfigurationServiceDelegate
    {
        private readonly IEnumerable<ISupportConfigurationConverter> _converters;

        public SupportConfigurationServiceDelegate(IEnumerable<ISupportConfigurationConverter> converters)
        {
            converters.AssertNotNull(nameof(converters));

            // ToList enumerates the injected converters once and keeps their order, so every call
            // sees the same fixed list.
            _converters = converters.ToList();
        }

        /// <inheritdoc />
        public ISupportConfiguration ConvertToBusinessSupportConfiguration(IDeviceSupportConfiguration configuration)
        {
            // The first match wins, so if several converters accept one provider, the earlier one
            // in the list decides.
            var converter = _converters.FirstOrDefault(c => c.CanConvert(configuration.Provider));
            if (converter == null)
            {
                throw new Exception($"No converter defined for provider: {configuration.Provider}");
            }

            return converter.ConvertToBusinessSupportConfiguration(configuration);
        }

        /// <inheritdoc />
        public (string provider, IDictionary<string, object> properties) ExtractConfigurationInfo<TConfiguration>(SupportConfigurationInfo<TConfiguration> configurationInfo)
        {
            // The matched converter must also implement ISupportConfigurationServiceDelegate,
            // otherwise the cast throws InvalidCastException. A null match casts to null, so the
            // check below still reports a missing converter.
            var converter = (ISupportConfigurationServiceDelegate)_converters.FirstOrDefault(c => c.CanConvert(configurationInfo.Provider));
            if (converter == null)
            {
                throw new Exception($"No converter defined for provider: {configurationInfo.Provider}");
            }

            return converter.ExtractConfigurationInfo(configurationInfo);
        }
    }
}
