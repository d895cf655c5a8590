/*
 * Lists the known company domains. Each domain can match a URL, build an API URL from a company
 * code, and extract the company name back from an API URL.
 */
using System.Collections.Generic;

namespace Presentation.Contract.Provider
{
    public interface ICompanyDomain
    {
        string UrlDomain { get; }
        string DisplayName { get; }
        bool IsDefault { get; }
        bool Matches(string url);
        string MakeApiUrlFromCompanyCode(string companyCode);
        string ExtractCompnayNameFromApiUrl(string apiUrl);
    }

    public interface ICompanyDomainProvider
    {
        IEnumerable<ICompanyDomain> CompanyDomains { get; }
    }
}
