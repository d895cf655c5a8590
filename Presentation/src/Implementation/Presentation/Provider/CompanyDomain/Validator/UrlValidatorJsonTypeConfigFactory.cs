/*
 * Creates URL validators from JSON config by type name. "RegexUrlValidator" reads its pattern from
 * the "pattern" key, and any other type throws an Exception naming it.
 */
using System;
using Common.Contract.JsonConverter;
using Newtonsoft.Json.Linq;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator
{
	public class UrlValidatorJsonTypeConfigFactory : IJsonTypeConfigFactory<IUrlValidator>
	{
        public IUrlValidator From(string type, JToken config)
        {
            switch (type)
            {
                case "RegexUrlValidator":
					return new RegexUrlValidator(
						config["pattern"].ToString()
					);
				default:
					throw new Exception("Unknown type: " + type );
			}
		}
	}
}
