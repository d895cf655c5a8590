using System;

namespace Common.Extension
{
    /// <summary>
    /// Reads nullable values for the projection builders.
    /// </summary>
    internal static class NullableExtensions
    {
        /// <summary>
        /// The value, or the type's default when there is none.
        /// </summary>
        public static T SafeValue<T>(this T? value) where T : struct => value.GetValueOrDefault();

        /// <summary>
        /// The selector's result for the value, or the result type's default when there is none.
        /// </summary>
        public static TResult TryCastOrDefault<T, TResult>(this T? value, Func<T, TResult> selector) where T : struct =>
            value.HasValue ? selector(value.Value) : default;
    }
}
