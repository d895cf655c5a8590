/*
 * Company profile: an id, a display name, logo and QR code URLs, a Power BI group id, and the
 * authentication type with its option flags.
 */
using System;

namespace Business.Contract.Model.Company
{
    public interface ICompanyInformation
    {
        String Id { get; }
        String DisplayName { get; }
        String LogoUrl { get; }
        String QrCodeUrl { get; }
        String PowerBIGroupId { get; }
        global::Business.Contract.Model.Company.CompanyAuthenticationType AuthenticationType { get; }
        global::Business.Contract.Model.Company.ICompanyAuthenticationOptions AuthenticationOptions { get; }
        #region Setup
        #endregion
    }
}
