/*
 * Three extractors pull an email address out of raw text in different formats: query strings, JSON
 * objects and plain space-separated text. Each one returns the first value that passes the
 * data-annotations email check, or an empty string if none does. For the query string and JSON
 * variants, a perfect match means only that the input parses in that format. For plain text, a
 * perfect match requires the whole input to be a valid address.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Extractor;
using Presentation.ViewModel.Authentication;

namespace Presentation.Implementation.Presentation.ViewModel.Authentication
{
    public abstract class BaseEmailAddressStringDataExtractor : IDataExtractor<string, string>
    {
        public abstract bool CanExtract(string rawData);
        public abstract string Extract(string rawData);
        public abstract bool IsPerfectMatch(string rawData);

        /// <summary>
        /// Uses the standard EmailAddressAttribute validation shared by all three subclasses.
        /// </summary>
        protected bool IsValidEmailAddress(string s) => new EmailAddressAttribute().IsValid(s);
    }

    public class EmailAddressQueryStringDataExtractor : BaseEmailAddressStringDataExtractor
    {
        public override bool CanExtract(string rawData)
        {
            return !string.IsNullOrEmpty(rawData) && rawData.TryParseQueryString(out var _, true);
        }

        public override string Extract(string rawData)
        {
            // The parse is repeated here, so Extract also returns an empty string for input that
            // CanExtract would reject.
            if (!string.IsNullOrEmpty(rawData) && rawData.TryParseQueryString(out var queryParams, true))
                return queryParams.Values.FirstOrDefault(IsValidEmailAddress) ?? string.Empty;
            return string.Empty;
        }

        public override bool IsPerfectMatch(string rawData) => CanExtract(rawData);
    }

    public class EmailAddressJsonObjectDataExtractor : BaseEmailAddressStringDataExtractor
    {
        public override bool CanExtract(string rawData)
        {
            try
            {
                if (string.IsNullOrEmpty(rawData)) return false;

                // The deserialized value is discarded; only whether deserialization into a
                // string-keyed dictionary succeeds decides the answer.
                _ = JsonConvert.DeserializeObject<System.Collections.Generic.IDictionary<string, object>>(rawData);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override string Extract(string rawData)
        {
            try
            {
                var jsonData = JsonConvert.DeserializeObject<System.Collections.Generic.IDictionary<string, object>>(rawData);
                // Values are compared by their ToString form, and the matching value is returned
                // as a string.
                return jsonData.Values.FirstOrDefault(o => IsValidEmailAddress(o?.ToString()))?.ToString() ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public override bool IsPerfectMatch(string rawData) => CanExtract(rawData);
    }

    public class EmailAddressStringDataExtractor : BaseEmailAddressStringDataExtractor
    {
        public override bool CanExtract(string rawData) => !string.IsNullOrEmpty(rawData);

        public override string Extract(string rawData)
            => rawData?.Split(" ").Where(IsValidEmailAddress).FirstOrDefault() ?? string.Empty;

        /// <summary>
        /// Unlike CanExtract, this requires the entire input to be one valid address.
        /// </summary>
        public override bool IsPerfectMatch(string rawData) => IsValidEmailAddress(rawData);
    }
}
