using Common.Contract.Converter;
using Data.RestApi.Contract.Service.Company;

namespace Business.Model.EnumConverter.Company
{
    /// <summary>
    /// Translates the REST layer's authentication type into the business model's enum of the same
    /// name. The two enums are distinct types.
    /// </summary>
    public class CompanyAuthenticationTypeConverter : IConverter<CompanyAuthenticationType, Business.Contract.Model.Company.CompanyAuthenticationType>
    {
        public Business.Contract.Model.Company.CompanyAuthenticationType Convert(CompanyAuthenticationType type)
        {
            // The switch matches members by name. Their numeric values are never assumed to be
            // equal.
            switch (type)
            {
                case CompanyAuthenticationType.ACTIVE_DIRECTORY: return Business.Contract.Model.Company.CompanyAuthenticationType.ACTIVE_DIRECTORY;
                case CompanyAuthenticationType.API_TOKEN: return Business.Contract.Model.Company.CompanyAuthenticationType.API_TOKEN;
                case CompanyAuthenticationType.LDAP: return Business.Contract.Model.Company.CompanyAuthenticationType.LDAP;
                case CompanyAuthenticationType.STANDARD: return Business.Contract.Model.Company.CompanyAuthenticationType.STANDARD;
            }
            // Any REST member without a case here, including one added later, becomes Unknown.
            return Business.Contract.Model.Company.CompanyAuthenticationType.Unknown;
        }
    }
}
