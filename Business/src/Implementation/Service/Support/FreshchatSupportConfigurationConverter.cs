/*
 * Converts freshchat support configurations between the REST API form and the business form. The
 * API side is a provider name plus a property dictionary, and the business side is
 * SupportConfiguration<FreshchatSupportConfiguration>. In both directions the only property
 * carried is the restore id under "restoreId". The class answers CanConvert for both provider
 * strings and SupportProvider values, and it also implements the delegate interface whose
 * ExtractConfigurationInfo the routing delegate calls.
 */
using System.Collections.Generic;
using Business.Contract.Model.Support;
using Business.Contract.Model.Support.Configuration;
using Business.Service.Support;
using IDeviceSupportConfiguration = Data.RestApi.Contract.Model.Support.ISupportConfiguration;

namespace Business.Implementation.Service.Support
{
    internal partial class FreshchatSupportConfigurationConverter : ISupportConfigurationConverter, ISupportConfigurationServiceDelegate
    {
        /// <summary>
        /// CanConvert(string) matches this name exactly and case-sensitively, and
        /// ExtractConfigurationInfo returns it as the provider.
        /// </summary>
        private const string _freshchatProviderName = "freshchat";

        public bool CanConvert(string provider) => provider == _freshchatProviderName;

        public bool CanConvert(SupportProvider provider) => provider == SupportProvider.Freshchat;

        /// <summary>
        /// The inverse of ConvertToBusinessSupportConfiguration: the restore id under "restoreId".
        /// </summary>
        public (string provider, IDictionary<string, object> properties) ExtractConfigurationInfo<TConfiguration>(Business.Contract.Service.Support.SupportConfigurationInfo<TConfiguration> configurationInfo)
        {
            // The cast goes through object because TConfiguration is unconstrained; any other
            // configuration type throws InvalidCastException.
            var configuration = (FreshchatSupportConfiguration)(object)configurationInfo.Configuration;
            return (_freshchatProviderName, new Dictionary<string, object> { { "restoreId", configuration.RestoreId } });
        }

        public ISupportConfiguration ConvertToBusinessSupportConfiguration(IDeviceSupportConfiguration configuration)
        {
            // A missing "restoreId" key leaves restoreId null, which gives a configuration with a
            // null restore id rather than an exception.
            _ = configuration.Configuration.TryGetValue("restoreId", out var restoreId);
            // The API id becomes the entity id, and Provider is set to Freshchat rather than read
            // from the input; ToString turns whatever value is stored under the key into a string.
            return new SupportConfiguration<FreshchatSupportConfiguration>(configuration.Id)
            {
                CreatedDate   = configuration.CreatedDate,
                Provider      = SupportProvider.Freshchat,
                Configuration = new FreshchatSupportConfiguration(restoreId?.ToString())
            };
        }
    }
}
