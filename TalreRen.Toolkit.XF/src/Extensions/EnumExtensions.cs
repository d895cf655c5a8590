using System;
using System.Collections.Generic;
using System.Linq;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// A zero-valued member is left out, although HasFlag reports it as set.
        /// </summary>
        public static IEnumerable<Enum> GetFlags(this Enum e)
            => Enum.GetValues(e.GetType()).Cast<Enum>().Where(f => e.HasFlag(f) && !f.Equals(Enum.ToObject(e.GetType(), 0)));
    }
}
