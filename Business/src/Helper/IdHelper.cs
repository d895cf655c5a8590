using System;
using System.Text;

namespace Business.Helper
{
    /// <summary>
    /// Provides methods for generating web-safe ids.
    /// </summary>
    public static class IdHelper
    {
        /// <summary>
        /// Generates an 8 characters base36-based id.
        /// </summary>
        public static string GetNewId()
        {
            return GetBase36(8);
        }

        /// <summary>
        /// Generates a base36-based id of the given length.
        /// </summary>
        public static string GetNewId(int length)
        {
            return GetBase36(length);
        }

        private static char[] _base62chars =
            "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"
                .ToCharArray();

        private static readonly Random _random = new Random();

        /// <summary>
        /// Only the first 36 characters of the table are drawn: digits and upper-case letters. For
        /// example, a length of 8 gives 36^8 possible ids.
        /// </summary>
        private static string GetBase36(int length)
        {
            var sb = new StringBuilder(length);

            // Random is not thread-safe, so the shared instance is locked while the id is built.
            lock (_random)
            {
                for (var i = 0; i < length; i++)
                    sb.Append(_base62chars[_random.Next(36)]);
            }

            return sb.ToString();
        }
    }
}
