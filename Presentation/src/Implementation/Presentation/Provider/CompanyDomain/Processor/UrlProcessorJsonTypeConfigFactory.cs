/*
 * Builds URL processors from a type name and its JSON config. A chain processor is built
 * recursively from the "processors" array, a formatting processor takes the "format" string, and
 * any other type name throws.
 */
using System;
using System.Linq;
using Common.Extension;
using Common.Contract.JsonConverter;
using Newtonsoft.Json.Linq;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor
{
    public class UrlProcessorJsonTypeConfigFactory : IJsonTypeConfigFactory<IUrlProcessor>
    {
        public IUrlProcessor From(string type, JToken config)
        {
            switch (type)
            {
                case nameof(ChainUrlProcessor):
                    // Each element of the "processors" array goes through a one-argument From, so
                    // chains can nest; if "processors" is missing or not an array, the as-cast
                    // gives null and Select throws.
                    return new ChainUrlProcessor((config["processors"] as JArray).Select(o => this.From(o)).ToList());
                case nameof(FormattingUrlProcessor):
                    return new FormattingUrlProcessor(config["format"].ToString());
                default:
                    throw new Exception("Unknown type: " + type);
            }
        }
    }
}
