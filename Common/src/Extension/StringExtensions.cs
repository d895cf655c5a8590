/*
 * String conversion helpers: hex and Base64 decoding, URI and file-name extraction, data-URL
 * parsing, chunking, truncation, query-string parsing, culture lookup and SHA-256 hex hashing. The
 * methods are independent static calls with no shared state. ExtractFileFormat builds on
 * ExtractFileNameFromUri, and the one-argument FromDataURLToByteStream delegates to the overload
 * with an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using System.Globalization;
using Common.Helper;
using Common.Extension;
using PhoneNumbers;
using Newtonsoft.Json;
using System.Web;

namespace Common.Extension
{
    public static class StringExtensions
    {
        /// <summary>
        /// Each pair of hex digits becomes one byte, for example "0x0AFF" becomes "0AFF" and then
        /// {0x0A, 0xFF}. Only a lowercase "0x" prefix is stripped. With an odd digit count the
        /// final two-character Substring runs past the end and throws.
        /// </summary>
        public static byte[] FromHexStringToByteArray(this string hex)
        {
            if (hex.StartsWith("0x"))
            {
                hex = hex.Substring(2); // Remove the leading '0x'
            }

            var numberChars = hex.Length;

            byte[] bytes = new byte[numberChars / 2];

            for (int i = 0; i < numberChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }

            return bytes;
        }

        public static Uri ToHttpUri(this string uri, bool https = true)
        {
            uri.AssertNotNull(nameof(uri));

            return new UriBuilder(uri)
            {
                Scheme = https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                Port = -1, // default port for scheme
            }.Uri;
        }

        public static string FromBase64(this string base64Encoded)
        {
            byte[] decodedBytes = Convert.FromBase64String(base64Encoded);
            return Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Length);
        }

        public static string ToBase64(this string base64Encoded)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(base64Encoded);
            return Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// An empty value matches at index 0 and so returns true.
        /// </summary>
        public static bool Contains(this string str, string value, StringComparison comparisonType)
        {
            str.AssertNotNull(nameof(str));

            return str.IndexOf(value, comparisonType) >= 0;
        }

        public static Color ToColor(this string colorAsString) =>
            ColorHelper.FromHexString(colorAsString);

        /// <summary>
        /// Returns the extension without its dot, or an empty string when the name has none.
        /// </summary>
        public static string ExtractFileFormat(this string s) =>
            Path.GetExtension(s.ExtractFileNameFromUri()).TrimStart('.');

        public static string ExtractFileNameFromUri(this string uri)
        {
            if (Uri.TryCreate(uri, UriKind.Absolute, out var uriResult))
            {
                var fileNameWithExtension = uriResult.Segments.Last();
                if (uri.EndsWith(fileNameWithExtension))
                {
                    return fileNameWithExtension;
                }

                return Uri.UnescapeDataString(fileNameWithExtension);
            }

            return Path.GetFileName(uri);
        }

        /// <summary>
        /// For "data:image/png;base64,AAAA" the MIME type is "image/png" and the stream holds the
        /// Base64 decode of the text after the last comma. A null input gives a null stream and a
        /// null MIME type.
        /// </summary>
        public static Stream FromDataURLToByteStream(this string s, out string mimeType)
        {
            if (s == null)
            {
                mimeType = null;
                return null;
            }

            var parts = s.Split(new[] {','});

            mimeType = parts.FirstOrDefault()?.Replace("data:", "").Replace(";base64", "");

            return new MemoryStream(Convert.FromBase64String(parts.Last()));
        }

        public static Stream FromDataURLToByteStream(this string s)
        {
            return s.FromDataURLToByteStream(out _);
        }

        /// <summary>
        /// "abcde" with size 2 gives ["ab", "cd", "e"]; the last chunk holds the remainder and an
        /// empty string gives an empty list.
        /// </summary>
        public static IList<string> SplitIntoChunks(this string s, int chunkSize)
        {
            if (chunkSize <= 0)
            {
                throw new Exception("Chunk size must be larger than zero");
            }

            var chunks = new List<string>();

            for (int i = 0; i < s.Length; i += chunkSize)
            {
                chunks.Add(s.Substring(i, Math.Min(chunkSize, s.Length - i)));
            }

            return chunks;
        }

        /// <summary>
        /// A negative maxLength returns an empty string even for null input; otherwise null or
        /// empty input is returned unchanged.
        /// </summary>
        public static string LimitLength(this string source, int maxLength)
        {
            if (maxLength < 0)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            else if (source.Length <= maxLength)
            {
                return source;
            }
            else
            {
                return source.Substring(0, maxLength);
            }
        }

        /// <summary>
        /// Only the first value of each key is kept. Absolute URIs are parsed from their Query
        /// part. Relative strings are optionally URL-decoded first, which turns encoded delimiters
        /// into real ones, and then the text after "/?" is parsed as the query, or the whole string
        /// when "/?" is absent.
        /// </summary>
        public static bool TryParseQueryString(this string data, out IDictionary<string, string> kvp, bool urlDecode = true)
        {
            try
            {
                if (!Uri.IsWellFormedUriString(data, UriKind.RelativeOrAbsolute))
                {
                    kvp = null;
                    return false;
                }
                else
                {
                    Uri uri = null;
                    System.Collections.Specialized.NameValueCollection nvc = null;

                    if (Uri.IsWellFormedUriString(data, UriKind.Absolute))
                    {
                        uri = new Uri(data, UriKind.Absolute); // Has scheme e.g. http://www.google.com

                        nvc = HttpUtility.ParseQueryString(uri.Query);
                    }
                    else
                    {
                        if (urlDecode)
                        {
                            data = HttpUtility.UrlDecode(data);
                        }

                        var idx = data.IndexOf("/?"); // Does not have a scheme i.e. /some/url.html?param1=value

                        var query = data;

                        if (idx >= 0)
                        {
                            query = data.Substring(idx + 2);
                        }

                        nvc = HttpUtility.ParseQueryString(query);
                    }
                    // A key-less entry such as a bare "flag" yields a null key, which ToDictionary
                    // rejects, so the catch below returns false.
                    kvp = nvc.AllKeys.ToDictionary(k => k, k => nvc.GetValues(k).FirstOrDefault());

                    return true;
                }
            }
            catch (Exception)
            {
                kvp = null;
                return false;
            }
        }

        /// <summary>
        /// Try Resolves any CultureInfo object for a given culture name.
        /// </summary>
        /// <param name="culture">Input Culture Name e.g, en-GB, en, en-US, fr, etc ...</param>
        public static bool TryParseCultureInfo(this string culture, out CultureInfo cultureInfo, bool languageMatchFallback = true)
        {
            if (string.IsNullOrEmpty(culture))
            {
                cultureInfo = null;
                return false;
            }

            // DistinctBy avoids duplicate-name exceptions in ToDictionary. The lookup is
            // case-sensitive, and because only specific cultures are listed, a neutral name such
            // as "en" never matches here.
            var cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures | CultureTypes.SpecificCultures).DistinctBy(c => c.Name).ToDictionary(c => c.Name, c => c);
            // First, let's match exact culture as is e.g. en-GB, en-US, usually en-GB is what you want :)
            if (cultures.TryGetValue(culture, out cultureInfo))
            {
                return true;
            }

            if (languageMatchFallback)
            {
                var languages = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures | CultureTypes.SpecificCultures).DistinctBy(c => c.TwoLetterISOLanguageName).ToDictionary(c => c.TwoLetterISOLanguageName, c => c);
                // Try language only as fallback
                var cultureLanguage = culture.Split('-').First(); // en-GB => just "en"

                if (languages.TryGetValue(cultureLanguage, out _))
                {
                    // Returns the neutral culture for the language, not the specific one found.
                    // "en-ZZ" and "en" both resolve to neutral "en".
                    cultureInfo = new CultureInfo(cultureLanguage);
                    return true;
                }
            }

            cultureInfo = null;
            return false;
        }

        /// <summary>
        /// Produces 64 lowercase hex characters from the UTF-8 bytes; a null input makes GetBytes
        /// throw ArgumentNullException.
        /// </summary>
        public static string ComputeSha256Hash(this string plainText)
        {
            using (SHA256 sha256Hash = SHA256.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(plainText));

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                var sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
        }
    }
}
