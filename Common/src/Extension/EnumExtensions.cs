using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Extension
{
    /// <summary>
    ///     Contains Enum extensions
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        ///     Gets all flags of the given enumeration <paramref name="e"/>
        /// </summary>
        /// <remarks>
        ///     If the given enumeration has the <see cref="FlagsAttribute" />,
        ///     all existing bits that are set, are returned as enumeration values.
        /// </remarks>
        /// <param name="e">The to be inspected enumeration value</param>
        /// <returns>Returns a sequence of all set bits of the given enumeration</returns>
        public static IEnumerable<Enum> GetFlags(this Enum e)
            => Enum.GetValues(e.GetType()).Cast<Enum>().Where(f => e.HasFlag(f) && !f.Equals(Enum.ToObject(e.GetType(), 0)));
    }
}
