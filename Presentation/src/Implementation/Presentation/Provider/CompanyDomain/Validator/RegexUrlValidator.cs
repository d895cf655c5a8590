/*
 * Matches URLs against a regular expression pattern given at construction.
 */
using System.Text.RegularExpressions;

namespace Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator
{
    public class RegexUrlValidator : IUrlValidator
    {
        private readonly string _pattern;
            
        public RegexUrlValidator(string pattern)
        {
            _pattern = pattern;
        }
            
        public bool Validate(string url)
        {
            // A null URL is tested as the empty string, and without anchors a match anywhere in
            // the URL counts.
            return Regex.IsMatch(url ?? "", _pattern);
        }
    }
}
