/*
 * Folds a list of child extractors into one result: Extract starts from a seed value, then hands
 * the running value, each child extractor and the raw input to a caller-supplied aggregator, whose
 * return becomes the next running value. CanExtract and IsPerfectMatch come from the base class
 * and its matching strategies.
 */
using Common.Extension;
using Presentation.Contract.Extractor;
using System;
using System.Collections.Generic;

namespace Presentation.Implementation.Presentation.Extractor
{
    public class AggregatorCompositeDataExtractor<TRawValue, TExtractedData> : BaseCompositeDataExtractor<TRawValue, TExtractedData>
    {
        private readonly Func<TExtractedData, IDataExtractor<TRawValue, TExtractedData>, TRawValue, TExtractedData> _aggregator;
        private readonly Func<TExtractedData> _seedProvider;

        public AggregatorCompositeDataExtractor(IEnumerable<IDataExtractor<TRawValue, TExtractedData>> extractors,
            Func<TExtractedData, IDataExtractor<TRawValue, TExtractedData>, TRawValue, TExtractedData> aggregator,
            MatchingStrategy canExtractMatchingStrategy = MatchingStrategy.Any,
            MatchingStrategy isPerfectMatchMatchingStrategy = MatchingStrategy.Any,
            Func<TExtractedData> seedProvider = null)
            : base(extractors, canExtractMatchingStrategy, isPerfectMatchMatchingStrategy)
        {
            aggregator.AssertNotNull(nameof(aggregator));

            _aggregator = aggregator;
            // Without a seed provider the fold starts from default(TExtractedData), which is null
            // for reference types, so the aggregator's first call can receive a null accumulator.
            _seedProvider = seedProvider ?? new Func<TExtractedData>(() => default(TExtractedData));
        }

        public override TExtractedData Extract(TRawValue rawData)
        {
            // A seed is requested on every call, so a provider that returns a new object keeps
            // separate calls from sharing one accumulator.
            var dataToExtract = _seedProvider();

            // Children are visited in the order of the constructor's sequence; with no children
            // the seed itself is returned.
            foreach (var extractor in Extractors)
            {
                dataToExtract = _aggregator(dataToExtract, extractor, rawData);
            }

            return dataToExtract;
        }
    }
}
