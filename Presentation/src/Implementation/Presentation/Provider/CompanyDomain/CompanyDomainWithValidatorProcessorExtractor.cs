/*
 * Describes one company domain by its URL domain, display name and default flag, and hands each
 * URL task to a pluggable strategy. The validator decides whether a URL belongs to the domain, the
 * processor builds an API URL from a company code, and the extractor reads the code back out of an
 * API URL.
 */
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor;
using Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain
{
    public class CompanyDomainWithValidatorProcessorExtractor : ICompanyDomain
    {
        private readonly string _urlDomain;
        private readonly string _displayName;
        private readonly bool _isDefault;
        private readonly IUrlValidator _urlValidator;
        private readonly IUrlProcessor _processor;
        private readonly ICompanyCodeExtractor _companyCodeExtractor;
        

        public CompanyDomainWithValidatorProcessorExtractor(string urlDomain, string displayName, bool isDefault, IUrlValidator urlValidator, 
            IUrlProcessor processor, ICompanyCodeExtractor companyCodeExtractor)
        {
            // The three strategies must be non-null, while urlDomain and displayName are stored as
            // given, null included.
            urlValidator.AssertNotNull(nameof(urlValidator));
            processor.AssertNotNull(nameof(processor));
            companyCodeExtractor.AssertNotNull(nameof(companyCodeExtractor));

            _urlDomain = urlDomain;
            _displayName = displayName;
            _isDefault = isDefault;
            _urlValidator = urlValidator;
            _processor = processor;
            _companyCodeExtractor = companyCodeExtractor;
        }
        
        public string UrlDomain => _urlDomain;
        
        public string DisplayName => _displayName;
        
        public bool IsDefault => _isDefault;

        /// <summary>
        /// Returns whatever code the extractor strategy finds, so it only reverses
        /// MakeApiUrlFromCompanyCode when the extractor and processor are configured to agree.
        /// </summary>
        public string ExtractCompnayNameFromApiUrl(string apiUrl)
        {
            return _companyCodeExtractor.ExtractCompanyCode(apiUrl);
        }

        /// <summary>
        /// For example, with a FormattingUrlProcessor using "api/{0}", the code "abc" becomes
        /// "api/abc".
        /// </summary>
        public string MakeApiUrlFromCompanyCode(string companyCode)
        {
            return _processor.Process(companyCode);
        }

        public bool Matches(string url)
        {
            return _urlValidator.Validate(url);
        }
    }
}
