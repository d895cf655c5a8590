/*
 * Composite that selects one extractor per Extract call. It scans Extractors in order for the
 * first perfect match, otherwise the first that can extract, and returns that extractor's result.
 */
using System.Collections.Generic;
using System.Linq;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor
{
    public class SelectFirstMatchingExtractorComposite<TRawValue, TExtractedData> : BaseCompositeDataExtractor<TRawValue, TExtractedData>
    {
        public SelectFirstMatchingExtractorComposite(IEnumerable<IDataExtractor<TRawValue, TExtractedData>> extractors, MatchingStrategy canExtractMatchingStrategy = MatchingStrategy.Any, MatchingStrategy isPerfectMatchMatchingStrategy = MatchingStrategy.Any) : base(extractors, canExtractMatchingStrategy, isPerfectMatchMatchingStrategy)
        {
        }

        public override TExtractedData Extract(TRawValue rawData)
        {
            // IsPerfectMatch is asked of every extractor before any CanExtract call, so a later
            // perfect match beats an earlier extractor that merely can extract.
            var extractor = Extractors.Where(e => e.IsPerfectMatch(rawData)).FirstOrDefault() ?? Extractors.Where(e => e.CanExtract(rawData)).FirstOrDefault();

            // If no extractor qualifies, extractor is null and this call throws
            // NullReferenceException.
            return extractor.Extract(rawData);
        }
    }
}
