using System;
using System.Runtime.CompilerServices;

using Common.Helper;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="ArgumentHelper"/> extension functions
    /// </summary>
    public static class ArgumentHelperExtensions
    {
        /// <summary>
        ///     Asserts that a given value is not null
        /// </summary>
        /// <param name="arg">To be accessed argument</param>
        /// <param name="argName">Name of the argument</param>
        /// <exception cref="ArgumentNullException">Provided argument is null. The parameter <paramref name="argName"/> is the parameter name</exception>
        /// <returns>The argument, so it can be assigned where it is checked</returns>
        public static T AssertNotNull<T>(this T arg, [CallerArgumentExpression(nameof(arg))] string argName = null)
            where T : class
        {
            ArgumentHelper.AssertNotNull(arg, argName);
            return arg;
        }
        
        /// <summary>
        ///     Asserts that a given value fulfils a specified condition
        /// </summary>
        /// <typeparam name="T">Type of the argument</typeparam>
        /// <param name="arg">To be checked value</param>
        /// <param name="argName">Name of the argument</param>
        /// <param name="validation">Check function for the value</param>
        /// <param name="errorMessage">Error message that is added to the exception's message. Can be null or empty</param>
        /// <exception cref="ArgumentException">The argument failed the check provided by the <paramref name="validation"/> function. The parameter <paramref name="argName"/> is the parameter name</exception>
        public static void Assert<T>(this T arg, string argName, Func<T, bool> validation, string errorMessage = "")
            where T : class
            => ArgumentHelper.Assert(arg, argName, validation, errorMessage);
    }
}
