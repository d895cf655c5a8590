/*
 * Base for extractors that wrap several child extractors. It copies the children once at
 * construction and answers CanExtract and IsPerfectMatch by asking the children and combining
 * their answers with Any or All, as configured per question. Extract is left to subclasses.
 */
using Common.Extension;
using Presentation.Contract.Extractor;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Implementation.Presentation.Extractor
{
    public abstract class BaseCompositeDataExtractor<TRawValue, TExtractedData> : IDataExtractor<TRawValue, TExtractedData>
    {
        private readonly MatchingStrategy _canExtractMatchingStrategy;
        private readonly MatchingStrategy _isPerfectMatchMatchingStrategy;

        private readonly List<IDataExtractor<TRawValue, TExtractedData>> _extractors;

        public BaseCompositeDataExtractor(IEnumerable<IDataExtractor<TRawValue, TExtractedData>> extractors,
            MatchingStrategy canExtractMatchingStrategy = MatchingStrategy.Any,
            MatchingStrategy isPerfectMatchMatchingStrategy = MatchingStrategy.Any)
        {
            extractors.AssertNotNull(nameof(extractors));

            // ToList snapshots the sequence, so later changes to the caller's collection don't
            // change the children, and a lazy sequence is enumerated only once.
            _extractors = extractors.ToList();
            _canExtractMatchingStrategy = canExtractMatchingStrategy;
            _isPerfectMatchMatchingStrategy = isPerfectMatchMatchingStrategy;
        }

        protected IReadOnlyList<IDataExtractor<TRawValue, TExtractedData>> Extractors => _extractors;

        public abstract TExtractedData Extract(TRawValue rawData);

        /// <summary>
        /// Any strategy value other than MatchingStrategy.Any takes the All path; with no children,
        /// Any yields false and All yields true.
        /// </summary>
        public bool CanExtract(TRawValue rawData)
            => _canExtractMatchingStrategy == MatchingStrategy.Any
                ? _extractors.Any(e => e.CanExtract(rawData))
                : _extractors.All(e => e.CanExtract(rawData));

        /// <summary>
        /// Uses its own strategy, independent of CanExtract, so a composite can accept input when
        /// any child can extract it but call it a perfect match only when all children do.
        /// </summary>
        public bool IsPerfectMatch(TRawValue rawData)
            => _isPerfectMatchMatchingStrategy == MatchingStrategy.Any
                ? _extractors.Any(e => e.IsPerfectMatch(rawData))
                : _extractors.All(e => e.IsPerfectMatch(rawData));
    }
}
