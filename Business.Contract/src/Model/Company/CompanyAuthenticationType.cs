/*
 * Company sign-in mode: classic, two-factor or passwordless, with Unknown as zero.
 */
namespace Business.Contract.Model.Company
{
    public enum CompanyAuthenticationType
    {
        Unknown,

        Classic,

        TwoFa,

        Passwordless
    }
}
