// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: string tests for LINQ queries on a database.
using System;

namespace Realms
{
    public static class QueryMethods
    {
        /// <summary>
        /// Whether <paramref name="str"/> holds <paramref name="value"/>, compared as
        /// <paramref name="comparisonType"/> says; a null string holds nothing.
        /// </summary>
        public static bool Contains(string str, string value, StringComparison comparisonType)
        {
            return str != null && str.IndexOf(value, comparisonType) >= 0;
        }
    }
}
