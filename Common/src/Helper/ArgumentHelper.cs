/*
 * Argument checks that throw ArgumentNullException for a null reference, or ArgumentException with
 * the name and reason when a caller-supplied predicate rejects the argument; both return normally
 * when the check passes.
 */
using System;

namespace Common.Helper
{
    public static class ArgumentHelper
    {
        public static void AssertNotNull<T>(T arg, string argName)
            where T : class
        {
            if (arg == null)
            {
                throw new ArgumentNullException(argName);
            }
        }

        public static void Assert<T>(
            T arg,
            string argName,
            Func<T, bool> assertion,
            string errorMessage)
            where T : class
        {
            if (!assertion(arg))
            {
                throw new ArgumentException(argName + " is invalid: " + errorMessage);
            }
        }
    }
}
