using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Common.Extension
{
    /// <summary>
    ///     Contains <see cref="object"/> extension methods.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        ///     Converts the given anonymous object <paramref name="source"/> to a (typeless) dictionary
        /// </summary>
        /// <param name="source">Anonymous object to convert</param>
        /// <returns>Typeless dictionary with key as string and value as object</returns>
        /// <exception cref="NullReferenceException">The given anonymous object <paramref name="source"/> is null</exception>
        public static IDictionary<string, object> ToDictionary(this object source) => ToDictionary<object>(source);

        /// <summary>
        ///     Converts the given anonymous object <paramref name="source"/> to a typed dictionary
        /// </summary>
        /// <typeparam name="T">The type of the dictionary's values</typeparam>
        /// <param name="source">Anonymous object to convert</param>
        /// <returns>Typed dictionary with key as string and value as <typeparam name="T"/></returns>
        /// <exception cref="NullReferenceException">The given anonymous object <paramref name="source"/> is null</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: AvoidExcessiveComplexity", Justification = "Reviewed.")]
        public static IDictionary<string, T> ToDictionary<T>(this object source)
        {
            // Throws NullReferenceException, not ArgumentNullException, as the documented contract
            // states.
            if (source == null)
            {
                ThrowExceptionWhenSourceArgumentIsNull();
            }

            var dictionary = new Dictionary<string, T>();
            // TypeDescriptor returns the public properties; each getter is invoked once.
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(source))
            {
                var value = property.GetValue(source);
                // Values not of type T are skipped silently, and a null value never matches, so
                // null properties are left out even for object.
                if (IsOfType<T>(value))
                {
                    dictionary.Add(property.Name, (T) value);
                }
            }

            return dictionary;
        }

        private static bool IsOfType<T>(object value) => value is T;

        private static void ThrowExceptionWhenSourceArgumentIsNull()
            => throw new NullReferenceException("Unable to convert anonymous object to a dictionary. The source anonymous object is null.");

        /// <summary>
        ///     Passes <paramref name="self"/> to <paramref name="func"/> and returns its result
        /// </summary>
        public static TResult Let<T, TResult>(this T self, Func<T, TResult> func) => func(self);
    }
}
