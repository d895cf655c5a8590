namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator
{
    public interface IUrlValidator
    {
        bool Validate(string url);
    }
}
