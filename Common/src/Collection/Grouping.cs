/*
 * Settable implementation of IGrouping whose enumeration yields Values; enumerating before Values
 * is set throws a NullReferenceException.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Common.Collection
{
    public class Grouping<K, V> : IGrouping<K, V>, IEnumerable<V>, IEnumerable
    {
        public K Key { get; set; }

        public IEnumerable<V> Values { get; set; }

        public IEnumerator<V> GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Values.GetEnumerator();
        }
    }
}
