/*
 * Merges the dictionaries produced by several extractors into one. The base class is given the
 * fold step and an empty dictionary as the seed. Each extractor that can handle the data adds its
 * entries, and later extractors overwrite keys set by earlier ones. Both matching strategies
 * default to Any and are passed through to the base unchanged.
 */
using System.Collections.Generic;
using Presentation.Contract.Extractor;
using Presentation.Implementation.Presentation.Extractor;

namespace Presentation.Implementation.Presentation.Factory.DataExtractor.ExternalDataCapture;

public class ExternalDataCaptureAggregatorCompositeDataExtractor<TRawValue> :
    AggregatorCompositeDataExtractor<TRawValue, IDictionary<string, string>>
{
    public ExternalDataCaptureAggregatorCompositeDataExtractor(
        IEnumerable<IDataExtractor<TRawValue, IDictionary<string, string>>> extractors,
        MatchingStrategy canExtractMatchingStrategy = MatchingStrategy.Any,
        MatchingStrategy isPerfectMatchMatchingStrategy = MatchingStrategy.Any) : base(extractors, Aggregate,
        canExtractMatchingStrategy, isPerfectMatchMatchingStrategy, ProvideSeed)
    {
    }

    /// <summary>
    /// Folds one extractor into the accumulator by changing and returning the same dictionary. An
    /// extractor that cannot handle the data leaves it as it is.
    /// </summary>
    private static IDictionary<string, string> Aggregate(IDictionary<string, string> acc,
        IDataExtractor<TRawValue, IDictionary<string, string>> extractor, TRawValue data)
    {
        if (!extractor.CanExtract(data))
        {
            return acc;
        }

        foreach (var (key, value) in extractor.Extract(data))
        {
            // Removing before adding makes the latest extractor win. If acc holds {"a":"1"} and
            // this extractor yields {"a":"2"}, acc ends as {"a":"2"} instead of Add throwing on
            // the duplicate key.
            if (acc.ContainsKey(key))
            {
                acc.Remove(key);
            }

            acc.Add(key, value);
        }

        return acc;
    }

    private static IDictionary<string, string> ProvideSeed() => new Dictionary<string, string>();
}
