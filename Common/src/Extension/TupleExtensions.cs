/*
 * Reflects over public fields whose names start with "Item", as ValueTuple exposes. System.Tuple
 * exposes properties instead, so it yields nothing, and a ValueTuple's Rest field is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Extension
{
    public static class TupleExtensions
    {
        public static IEnumerable<object> TupleToEnumerable(this object tuple)
        {
            foreach (var field in tuple.GetType().GetFields().Where(x => x.Name.StartsWith("Item", StringComparison.InvariantCultureIgnoreCase)))
            {
                yield return field.GetValue(tuple);
            }
        }
    }
}
