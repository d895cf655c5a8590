/*
 * Combines several equality comparers into one: objects are equal only when every inner comparer
 * says so, and the hash is the sum of the inner hashes, so equal objects still get equal hashes.
 * The internal constructor is reached through the static Create.
 */
using Common.Extension;
using System.Collections.Generic;
using System.Linq;

namespace Common.Collection
{
    public class CompositeEqualityComparer<TObject> : IEqualityComparer<TObject>
    {
        private readonly IEnumerable<IEqualityComparer<TObject>> _equalityComparers;

        internal CompositeEqualityComparer(IEnumerable<IEqualityComparer<TObject>> equalityComparers)
        {
            equalityComparers.AssertNotNull(nameof(equalityComparers));
            _equalityComparers = equalityComparers;
        }

        public bool Equals(TObject x, TObject y)
        {
            // An empty set of comparers treats every pair as equal.
            return _equalityComparers.All(c => c.Equals(x, y));
        }

        public int GetHashCode(TObject obj)
        {
            return _equalityComparers.Aggregate(0, (agg, c) => agg + c.GetHashCode(obj));
        }
    }

    public static class CompositeEqualityComparer
    {
        public static CompositeEqualityComparer<TObject> Create<TObject>(params IEqualityComparer<TObject>[] comparers)
        {
            return new CompositeEqualityComparer<TObject>(comparers);
        }
    }
}
