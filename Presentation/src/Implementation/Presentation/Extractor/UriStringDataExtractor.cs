using System;
using Presentation.Contract.Extractor;

namespace Presentation.Implementation.Presentation.Extractor
{
    /// <summary>
    /// Relative strings are accepted and extracted as well, but only absolute URIs count as
    /// perfect.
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
            if (Uri.TryCreate(rawData, UriKind.RelativeOrAbsolute, out uri))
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
