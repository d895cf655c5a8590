/*
 * Builds a company-code extractor from a type name and its JSON config. The only known type is
 * RegexCompanyCodeExtractor, whose "pattern" value becomes its regular expression; any other type
 * name throws.
 */
using System;
using Common.Contract.JsonConverter;
using Newtonsoft.Json.Linq;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor
{
    public class CompanyCodeExtractorJsonTypeConfigFactory : IJsonTypeConfigFactory<ICompanyCodeExtractor>
    {
        public ICompanyCodeExtractor From(string type, JToken config)
        {
            switch (type)
            {
                case nameof(RegexCompanyCodeExtractor):
                    // A config without "pattern" gives a null token, and the ToString call then
                    // throws.
                    return new RegexCompanyCodeExtractor(config["pattern"].ToString());
                default:
                    throw new Exception("Unknown type: " + type);
            }
        }
    }
}
