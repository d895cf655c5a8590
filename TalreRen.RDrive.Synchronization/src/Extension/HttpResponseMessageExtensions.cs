/*
 * Collects every value of one named header from both the response headers and the content headers
 * of an HttpResponseMessage, merged into a single list.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;

namespace TalreRen.RDrive.Synchronization.Extension.System.Net.Http
{
    /// <summary>
    /// The <see cref="HttpResponseMessageExtensions"/> class.
    /// </summary>
    internal static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Gets values.
        /// </summary>
        /// <param name="httpResponseMessage">The message.</param>
        /// <param name="name">name of the entry.</param>
        /// <param name="values">values.</param>
        /// <returns>If values.</returns>
        public static bool TryGetValuesFromHeaders(this HttpResponseMessage httpResponseMessage, string name, out IEnumerable<string> values)
        {
            // A null message returns false with values set to null rather than throwing.
            if (httpResponseMessage == null)
            {
                values = null;
                return false;
            }

            // The out parameter is the same list that gets filled, so it holds matches from both
            // collections; with no match it is empty, not null.
            var allValues = new List<string>();
            values = allValues;

            bool found = false;

            // HttpClient keeps content headers such as Content-Type apart from the response
            // headers, so a lookup must search both collections to find a header wherever it was
            // placed.
            foreach (HttpHeaders headers in new HttpHeaders[] { httpResponseMessage.Headers, httpResponseMessage.Content.Headers })
            {
                if (headers.TryGetValues(name, out var valuesFromHeader))
                {
                    allValues.AddRange(valuesFromHeader);
                    found = true;
                }
            }

            // True if either collection held the name; a name present in both yields the values
            // from each, response headers first.
            return found;
        }
    }
}
