/*
 * Pulls a company code out of an API URL with a configured regular expression, returning the first
 * capture group of the first match.
 */
using System.Text.RegularExpressions;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor
{
    public class RegexCompanyCodeExtractor : ICompanyCodeExtractor
    {
        private readonly string _pattern;

        public RegexCompanyCodeExtractor(string pattern)
        {
            _pattern = pattern;
        }

        /// <summary>
        /// Returns null for a null URL, for no match, or for a pattern without a capture group,
        /// since Groups also counts the whole match; with the pattern "(\w+)-api", the input
        /// "abc-api" gives "abc".
        /// </summary>
        public string ExtractCompanyCode(string apiUrl)
        {
            if (apiUrl == null)
            {
                return null;
            }
            
            var matchCollection = Regex.Matches(apiUrl, _pattern);
            if (matchCollection.Count >= 1 && matchCollection[0].Groups.Count >= 2)
            {
                return matchCollection[0].Groups[1].Value;
            }

            return null;
        }
    }
}
