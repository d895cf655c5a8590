/*
 * Pairs a key with a fixed, indexable snapshot of its values, usable both as a LINQ grouping and
 * as a read-only list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common.Collection
{
    public class ReadOnlyGrouping<TKey, TValue> : IGrouping<TKey, TValue>, IReadOnlyList<TValue>
    {
        public ReadOnlyGrouping(TKey key, IEnumerable<TValue> collection)
        {  
            Key = key;
            // Copying into a new list means later changes to the passed sequence are not seen, and
            // the sequence is enumerated once, here.
            Collection = new ReadOnlyCollection<TValue>(new List<TValue>(collection));
        }

        public TKey Key { get; }
        public IEnumerator<TValue> GetEnumerator()
        {
            return Collection.GetEnumerator();
        }

        public int Count => Collection.Count;
        public TValue this[int index] => Collection[index];
        protected ReadOnlyCollection<TValue> Collection { get; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Collection.GetEnumerator();
        }
    }
}
