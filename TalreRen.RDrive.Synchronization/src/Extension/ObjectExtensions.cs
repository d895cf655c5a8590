using System;

namespace TalreRen.RDrive.Synchronization.Extension
{
    /// <summary>
    /// Argument guard helpers used by the constructors and public methods.
    /// </summary>
    internal static class ObjectExtensions
    {

        /// <summary>
        /// Asserts if the provided object is not null.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="arg">The object to be asserted.</param>
        /// <param name="argName">The name of the parameter.</param>
        public static T AssertNotNull<T>(this T arg, string argName) where T : class
        {
            // Works only for reference types, because of the class constraint.
            if (arg == null)
            {
                throw new ArgumentNullException(argName);
            }

            return arg;
        }

        /// <summary>
        /// Asserts if the provided object passes given validation.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="arg">The object to be asserted.</param>
        /// <param name="argName">The name of the parameter.</param>
        /// <param name="validation">The validation delegate. Returns true if valid.</param>
        /// <param name="errorMessage">The optional error message.</param>
        public static void Assert<T>(this T arg, string argName, Func<T, bool> validation, string errorMessage = "")
        {
            // The validation delegate is called with the argument as is, so it must handle null
            // itself.
            if (!validation(arg))
            {
                // The message has the form "name is invalid: reason"; with no reason given it ends
                // after the colon.
                throw new ArgumentException($"{argName} is invalid: {errorMessage}");
            }
        }
    }
}
