/*
 * Turns a type name and a JSON config object into an ICompanyDomain, and only
 * "CompanyDomainWithValidatorProcessorExtractor" is recognised. The validator, the API URL
 * processor and the company code extractor are each built by an injected factory from a nested
 * JSON object, so one domain entry's config is parsed recursively by type.
 */
using System;
using Common.Contract.JsonConverter;
using Newtonsoft.Json.Linq;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain
{
	public class CompanyDomainJsonTypeConfigFactory : IJsonTypeConfigFactory<ICompanyDomain>
	{
		private readonly IJsonTypeConfigFactory<IUrlValidator> _urlValidatorJsonTypeConfigFactory;
		private readonly IJsonTypeConfigFactory<IUrlProcessor> _urlProcessorJsonTypeConfigFactory;
		private readonly IJsonTypeConfigFactory<ICompanyCodeExtractor> _companyCodeExtractorJsonTypeConfigFactory;
		
		public CompanyDomainJsonTypeConfigFactory(
            IJsonTypeConfigFactory<IUrlValidator > urlValidatorJsonTypeConfigFactory,
            IJsonTypeConfigFactory<IUrlProcessor> urlProcessorJsonTypeConfigFactory,
            IJsonTypeConfigFactory<ICompanyCodeExtractor> companyCodeExtractorJsonTypeConfigFactory)
        {
            // All three factories are required, and the asserts reject null before anything is
            // stored.
            urlValidatorJsonTypeConfigFactory.AssertNotNull(nameof(urlValidatorJsonTypeConfigFactory));
            urlProcessorJsonTypeConfigFactory.AssertNotNull(nameof(urlProcessorJsonTypeConfigFactory));
            companyCodeExtractorJsonTypeConfigFactory.AssertNotNull(nameof(companyCodeExtractorJsonTypeConfigFactory));
            
            _urlValidatorJsonTypeConfigFactory = urlValidatorJsonTypeConfigFactory;
            _urlProcessorJsonTypeConfigFactory = urlProcessorJsonTypeConfigFactory;
            _companyCodeExtractorJsonTypeConfigFactory = companyCodeExtractorJsonTypeConfigFactory;
        }
		
        public ICompanyDomain From(string type, JToken config)
        {
            switch (type)
            {
                case "CompanyDomainWithValidatorProcessorExtractor":
					// "urlDomain" and "displayName" are required keys, because a missing key
					// yields a null token and ToString then throws. "isDefault" is optional and
					// defaults to false. A JSON true gives "True", which Boolean.Parse accepts
					// case-insensitively, while a value such as "yes" throws FormatException.
					return new CompanyDomainWithValidatorProcessorExtractor(
						config["urlDomain"].ToString(),
						config["displayName"].ToString(),
						Boolean.Parse(config["isDefault"]?.ToString() ?? "false"),
						_urlValidatorJsonTypeConfigFactory.From(config["validator"]),
						_urlProcessorJsonTypeConfigFactory.From(config["apiUrlProcessor"]),
						_companyCodeExtractorJsonTypeConfigFactory.From(config["companyCodeExtractor"])
					);
				default:
					// Any other type name, null included, fails the whole load with a plain
					// Exception naming the type.
					throw new Exception("Unknown type: " + type);
			}
		}
	}
}
