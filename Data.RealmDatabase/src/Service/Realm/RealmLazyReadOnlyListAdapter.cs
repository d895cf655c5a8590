/*
 * Wraps a snapshot of Realm objects as a read-only list whose items are converted on demand. The
 * indexer starts each conversion on the service's Realm thread at most once, keeps its task in a
 * parallel array, and blocks the reader until it finishes; enumeration reads every index in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;

namespace Data.RealmDatabase.Service.Realm
{
    /// <summary>
    /// A read-only list of converted Realm objects: each object is converted on the Realm thread
    /// of its service the first time its item is read, and the result is kept.
    /// </summary>
    public class RealmLazyReadOnlyListAdapter<TRealmObject, TItem> : IReadOnlyList<TItem>
        where TRealmObject : IRealmObjectBase
    {
        private readonly IRealmService _realmService;
        private readonly IReadOnlyList<TRealmObject> _realmObjects;
        private readonly Func<TRealmObject, Task<TItem>> _converter;
        private readonly Task<TItem>[] _items;

        public RealmLazyReadOnlyListAdapter(IRealmService realmService, IEnumerable<TRealmObject> realmObjects, Func<TRealmObject, Task<TItem>> converter)
        {
            _realmService = realmService;
            // Copied into a list so Count and the indexes stay fixed if the source changes later.
            _realmObjects = realmObjects.ToList();
            _converter = converter;
            _items = new Task<TItem>[_realmObjects.Count];
        }

        public int Count => _realmObjects.Count;

        public TItem this[int index]
        {
            get
            {
                lock (_items)
                {
                    // The lock makes concurrent readers of one index share one conversion task; an
                    // index outside 0 to Count-1 throws here before any conversion starts.
                    _items[index] = _items[index] ?? _realmService.ExecuteInRealmThreadAsync(realm => _converter(_realmObjects[index]));
                }

                // A faulted task stays in the array, so every later read of this index throws
                // again.
                return _items[index].GetAwaiter().GetResult();
            }
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
