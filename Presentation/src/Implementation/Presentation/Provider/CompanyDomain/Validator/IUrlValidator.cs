/*
 * Contract for a rule that decides whether a URL string matches, returning true on a match.
 */
namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator
{
    public interface IUrlValidator
    {
        bool Validate(string url);
    }
}
