/*
 * Translates the REST data-layer CompanyAuthenticationType into the business-contract enum of the
 * same name. Because the two enums share a name, the target type is written fully qualified
 * throughout.
 */
using Common.Contract.Converter;
using Data.RestApi.Contract.Service.Company;

namespace Business.Model.EnumConverter.Company
{
    public class CompanyAuthenticationTypeConverter : IConverter<CompanyAuthenticationType, Business.Contract.Model.Company.CompanyAuthenticationType>
    {
        /// <summary>
        /// The match is by enum member, not by numeric value. Classic, TwoFa and Passwordless map
        /// across directly, and any other value, including an undefined number cast to the enum,
        /// returns Unknown.
        /// </summary>
        public Business.Contract.Model.Company.CompanyAuthenticationType Convert(CompanyAuthenticationType type)
        {
            switch (type)
            {
                case CompanyAuthenticationType.Classic: return Business.Contract.Model.Company.CompanyAuthenticationType.Classic;
                case CompanyAuthenticationType.TwoFa: return Business.Contract.Model.Company.CompanyAuthenticationType.TwoFa;
                case CompanyAuthenticationType.Passwordless: return Business.Contract.Model.Company.CompanyAuthenticationType.Passwordless;
            }
            return Business.Contract.Model.Company.CompanyAuthenticationType.Unknown;
        }
    }
}
