using System;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor
{
    /// <summary>
    /// Relative strings are accepted for CanExtract, but only absolute URIs count as perfect or
    /// yield a value.
    /// </summary>
    public class UriStringDataExtractor : IDataExtractor<string, string>
    {
        public bool CanExtract(string rawData)
        {
            Uri uri;
            return Uri.TryCreate(rawData, UriKind.RelativeOrAbsolute, out uri);
        }

        public string Extract(string rawData)
        {
            Uri uri;
            // A relative input such as "page/1" passes CanExtract yet comes back as null here.
            if (Uri.TryCreate(rawData, UriKind.Absolute, out uri))
            {
                return uri.ToString();
            }

            return null;
        }

        public bool IsPerfectMatch(string rawData)
        {
            Uri uri;
            return Uri.TryCreate(rawData, UriKind.Absolute, out uri);
        }
    }
}
