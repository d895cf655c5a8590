/*
 * Loads the company domains once, at construction, from a JSON stream whose "domains" elements are
 * converted through the injected ICompanyDomain factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Contract.JsonConverter;
using Common.Contract.Logger;
using Common.Extension;
using Common.JsonConverter;
using Newtonsoft.Json;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain
{
    public class CompanyDomainProvider : ICompanyDomainProvider
    {
        private readonly ILogger _logger;

        public CompanyDomainProvider(
            ILogger logger,
            Stream jsonConfigFileStream,
            IJsonTypeConfigFactory<ICompanyDomain> companyDomainJsonTypeConfigFactory)
        {
            logger.AssertNotNull(nameof(logger));
            _logger = logger;

            try
            {
                var companyDomainJsonConverter = new JsonTypeConfigJsonConverter<ICompanyDomain>(companyDomainJsonTypeConfigFactory);
                var settings = new JsonSerializerSettings {Converters = new List<JsonConverter> {companyDomainJsonConverter}};

                // The using takes ownership, so the caller's stream is disposed here whether
                // parsing succeeds or fails.
                using (var readStream = jsonConfigFileStream)
                {
                    using (var sr = new StreamReader(readStream))
                        JsonConvert.PopulateObject(sr.ReadToEnd(), this, settings);
                }
            }
            catch (Exception ex)
            {
                // Any read, parse or type error is logged and swallowed, leaving Domains null, so
                // CompanyDomains then returns null rather than an empty sequence.
                _logger.Error(ex);
                return;
            }
            
            _logger.Debug("Configuration loaded from json file");
        }
       
        /// <summary>
        /// PopulateObject fills this through the attribute despite the private setter, and it stays
        /// null when the JSON has no "domains" key.
        /// </summary>
        [JsonProperty("domains")]
        private IList<ICompanyDomain> Domains { get; set; }

        public IEnumerable<ICompanyDomain> CompanyDomains => Domains;
    }
}
