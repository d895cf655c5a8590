/*
 * Builds the username extractor from the injected string-to-string extractors through the
 * first-matching composite base, passing MatchingStrategy.Any for both strategy arguments.
 */
using System.Collections.Generic;
using Presentation.Contract.Extractor;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.ViewModel.Authentication;

namespace Presentation.Implementation.Presentation.ViewModel.Authentication
{
    public class UsernameDataExtractor : SelectFirstMatchingExtractorComposite<string, string>, IUsernameDataExtractor
    {
        public UsernameDataExtractor(IEnumerable<IDataExtractor<string, string>> extractors) : base(extractors, MatchingStrategy.Any, MatchingStrategy.Any)
        {
        }
    }
}
