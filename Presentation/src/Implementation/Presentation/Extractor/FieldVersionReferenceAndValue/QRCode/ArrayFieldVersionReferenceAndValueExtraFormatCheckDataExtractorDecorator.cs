/*
 * Narrows the delimited-string extractor so that it declines non-empty input that
 * TryParseQueryString accepts or that deserializes as a JSON string dictionary. Extract is
 * forwarded unchanged. IsPerfectMatch adds the inner piece-count check on top of these format
 * checks.
 */
using System.Collections.Generic;
using Common.Extension;
using Newtonsoft.Json;

namespace Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode
{
    public class ArrayFieldVersionReferenceAndValueExtraFormatCheckDataExtractorDecorator : DataExtractorDecoratorBase<string, IDictionary<string, string>>
    {
        public ArrayFieldVersionReferenceAndValueExtraFormatCheckDataExtractorDecorator(ArrayFieldVersionReferenceAndValueDataExtractor innerExtractor) : base(innerExtractor)
        {
        }

        public override bool CanExtract(string rawData)
        {
            if (!InnerExtractor.CanExtract(rawData))
            {
                return false;
            }

            // Rejects anything that TryParseQueryString accepts, so query-string-shaped text is
            // never treated as a delimited list.
            if (rawData != null && rawData.TryParseQueryString(out _, true))
            {
                return false;
            }

            // A successful deserialization into a string dictionary means the input is rejected.
            // Only a parse failure falls through to the accepting return below.
            try
            {
                JsonConvert.DeserializeObject<IDictionary<string, string>>(rawData);
                return false;
            }
            catch
            {
            }

            return true;
        }

        public override IDictionary<string, string> Extract(string rawData)
        {
            return InnerExtractor.Extract(rawData);
        }

        public override bool IsPerfectMatch(string rawData)
        {
            // Both checks must pass: the format exclusions in CanExtract, then the inner
            // extractor's rule that the piece count equals the highest index plus one.
            return CanExtract(rawData) && InnerExtractor.IsPerfectMatch(rawData);
        }
    }
}
