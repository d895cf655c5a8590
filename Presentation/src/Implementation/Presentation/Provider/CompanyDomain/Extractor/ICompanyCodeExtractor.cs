/*
 * Contract that derives a company code string from an API URL.
 */
namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor
{
    public interface ICompanyCodeExtractor
    {
        string ExtractCompanyCode(string apiUrl);
    }
}
