using Business.Contract.Model.Company;

namespace Business.Contract.Service.Authentication
{
    /// <summary>
    /// Native sign-in that also depends on how the company signs in.
    /// </summary>
    public interface IRDriveAuthenticationMethod : IUserAuthenticationMethod
    {
        /// <summary>
        /// Gets the authentication method for accessing a company within RDrive.
        /// </summary>
        CompanyAuthenticationType CompanyAuthenticationType { get; }
    }
}
