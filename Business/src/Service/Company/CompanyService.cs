/*
 * Gets company information from the REST company service, copies it into a private
 * JSON-serializable model, and caches the serialized JSON in string storage under a fixed key.
 * With loadFromServer set to false no request is made: the cached copy is deserialized, or null is
 * returned when none was saved. A failed save is logged and swallowed, so the freshly loaded data
 * is still returned. A failed server call is not caught and propagates to the caller.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Company;
using Business.Contract.Service.Company;
using JetBrains.Annotations;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Newtonsoft.Json;

namespace Business.Service.Company
{
    public class CompanyService : ICompanyService
    {
        /// <summary>
        /// There is a single storage key, so each successful server load overwrites the previously
        /// cached copy.
        /// </summary>
        private const string _storageServiceKey = "CompanyInformationStorageKey";

        private readonly ILogger _logger;

        private readonly Data.RestApi.Contract.Service.Company.IRestApiCompanyService _apiCompanyService;
        private readonly IStorageService<string, string> _storageService;
        private readonly IConverter<Data.RestApi.Contract.Service.Company.CompanyAuthenticationType, CompanyAuthenticationType> _authenticationTypeConverter;

        public CompanyService([NotNull] ILogger logger,
            [NotNull] Data.RestApi.Contract.Service.Company.IRestApiCompanyService apiCompanyService,
            [NotNull] IStorageService<string, string> storageService,
            [NotNull] IConverter<Data.RestApi.Contract.Service.Company.CompanyAuthenticationType, CompanyAuthenticationType> authenticationTypeConverter)
        {
            logger.AssertNotNull(nameof(logger));
            apiCompanyService.AssertNotNull(nameof(apiCompanyService));
            authenticationTypeConverter.AssertNotNull(nameof(authenticationTypeConverter));
            storageService.AssertNotNull(nameof(storageService));

            _logger = logger;
            _apiCompanyService = apiCompanyService;
            _storageService = storageService;
            _authenticationTypeConverter = authenticationTypeConverter;
        }

        public async Task<ICompanyInformation> GetCompanyInformationAsync(bool loadFromServer = true)
        {
            // On the cache-only path, ContainsAsync is checked first, so a missing entry yields
            // null instead of restoring a value that was never saved.
            if (!loadFromServer)
            {
                return await _storageService.ContainsAsync(_storageServiceKey)
                    ? JsonConvert.DeserializeObject<JsonSerializableCompanyInformation>(await _storageService.RestoreAsync(_storageServiceKey))
                    : null;
            }

            var companyInformation = await _apiCompanyService.GetCompanyInformationAsync();

            var businessCompanyInfo = new JsonSerializableCompanyInformation
            {
                Id = companyInformation.Id,
                DisplayName = companyInformation.DisplayName,
                LogoUrl = companyInformation.LogoUrl,
                PowerBIGroupId = companyInformation.PowerBIGroupId,
                QrCodeUrl = companyInformation.QrCodeUrl,
                AuthenticationType = _authenticationTypeConverter.Convert(companyInformation.AuthenticationType),
                AuthenticationOptions_ = new JsonSerializableCompanyAuthenticationOptions
                {
                    BiometricCheckEnabled = companyInformation.AuthenticationOptions.BiometricCheckEnabled,
                    OtpEmailEnabled = companyInformation.AuthenticationOptions.OtpEmailEnabled,
                    PushAuthenticationEnabled = companyInformation.AuthenticationOptions.PushAuthenticationEnabled,
                    TotpEnabled = companyInformation.AuthenticationOptions.TotpEnabled,
                    ReauthenticationEnabled = companyInformation.AuthenticationOptions.ReauthenticationEnabled
                }
            };

            try
            {
                await _storageService.SaveAsync(_storageServiceKey, JsonConvert.SerializeObject(businessCompanyInfo));
            }
            catch (Exception persistEx)
            {
                _logger.Error("Failed to persist company info!");
                _logger.Error(persistEx);
            }

            return businessCompanyInfo;
        }
        
        /// <summary>
        /// A concrete type with public setters, so Json.NET can both write it to storage and read
        /// it back as an ICompanyInformation.
        /// </summary>
        private class JsonSerializableCompanyInformation : ICompanyInformation
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string LogoUrl { get; set; }
            public string QrCodeUrl { get; set; }
            public string PowerBIGroupId { get; set; }

            /// <summary>
            /// Stores the enum by its name rather than by its numeric value.
            /// </summary>
            [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public CompanyAuthenticationType AuthenticationType { get; set; }

            /// <summary>
            /// Json.NET cannot create an object for a property typed only as an interface. This
            /// interface-typed view is therefore excluded from serialization and simply reads the
            /// concrete property below.
            /// </summary>
            [JsonIgnore]
            public ICompanyAuthenticationOptions AuthenticationOptions => AuthenticationOptions_;

            /// <summary>
            /// Serialized under the JSON name AuthenticationOptions, so the stored document uses
            /// the interface's property name while Json.NET works with the concrete type.
            /// </summary>
            [JsonProperty(nameof(AuthenticationOptions))]
            public JsonSerializableCompanyAuthenticationOptions AuthenticationOptions_ { get; set; }
        }

        /// <summary>
        /// A concrete options type, so the nested object can be deserialized.
        /// </summary>
        private class JsonSerializableCompanyAuthenticationOptions : ICompanyAuthenticationOptions
        {
            public bool PushAuthenticationEnabled { get; set; }
            public bool TotpEnabled { get; set; }
            public bool OtpEmailEnabled { get; set; }
            public bool BiometricCheckEnabled { get; set; }
            public bool ReauthenticationEnabled { get; set; }
        }
    }
}
