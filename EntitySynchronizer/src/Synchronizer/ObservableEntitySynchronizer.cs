/*
 * Pushes each incoming entity snapshot to the live registered objects with the same id.
 * KeepSynchronized stores a weak reference under the object's id and returns a handle that removes
 * it. The constructor's subscription runs on the given scheduler, is serialized by the same lock,
 * and calls UpdateFrom on each target that is still alive. Because only weak references are held,
 * registration does not keep an object alive. A collected target is skipped but stays in its list
 * until its handle is disposed.
 */
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Synchronizer;
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace EntitySynchronizer.Synchronizer
{
    public class ObservableEntitySynchronizer<T> : IEntitySynchronizer<T>
        where T : class, IEntity
    {

        /// <summary>
        /// Shared by the update subscription (through Synchronize) and by registration and removal,
        /// so changes to the lists and the update loop do not overlap.
        /// </summary>
        private readonly object _cacheLock = new object();

        private readonly IObservable<EntityWrapper<T>> _entityObservable;

        private readonly IScheduler _scheduler;

        /// <summary>
        /// Maps an id to weak references for every object registered under it. Several objects may
        /// share one id.
        /// </summary>
        private readonly IDictionary<string, List<WeakReference<ISynchronizableEntity<T>>>> _entityCache;

        public ObservableEntitySynchronizer(IObservable<EntityWrapper<T>> entityObservable, IScheduler scheduler)
        {
            _entityObservable = entityObservable ?? throw new ArgumentNullException(nameof(entityObservable));
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            _entityCache = new System.Collections.Concurrent.ConcurrentDictionary<string, List<WeakReference<ISynchronizableEntity<T>>>>();

            // Null wrappers are dropped. ObserveOn moves delivery onto the scheduler before the
            // lock is taken.
            _entityObservable.Where(e => e != null)
                             .ObserveOn(_scheduler)
                             .Synchronize(_cacheLock)
                             .Subscribe(e =>
                             {
                                 // e.Entity is read only when a live target is found, so a wrapper
                                 // whose id has no live target never builds its entity.
                                 if (_entityCache.ContainsKey(e.Id))
                                 {
                                     foreach (var updatableEntityReference in _entityCache[e.Id])
                                     {
                                         if (updatableEntityReference.TryGetTarget(out ISynchronizableEntity<T> updatableEntity))
                                         {
                                             // A reference comparison skips the object that is
                                             // itself the incoming snapshot, so it is never
                                             // updated from itself.
                                             if ((object)updatableEntity != (object)e.Entity)
                                             {
                                                 updatableEntity.UpdateFrom(e.Entity);
                                             }
                                         }
                                     }
                                 }
                             });
        }

        public IDisposable KeepSynchronized(ISynchronizableEntity<T> updatableEntity)
        {
            if (updatableEntity == null)
            {
                throw new ArgumentNullException(nameof(updatableEntity));
            }

            var id = updatableEntity.Id;
            var weak = new WeakReference<ISynchronizableEntity<T>>(updatableEntity);

            updatableEntity = null;

            lock (_cacheLock)
            {
                if (!_entityCache.ContainsKey(id))
                {
                    _entityCache[id] = new List<WeakReference<ISynchronizableEntity<T>>>();
                }
                // Registering the same object twice adds two entries. Each handle removes only its
                // own, because List.Remove matches this WeakReference instance.
                _entityCache[id].Add(weak);
            }

            // The closure uses only id and weak, so the handle holds no strong reference to the
            // registered object.
            return Disposable.Create(() =>
            {
                if (!_entityCache.ContainsKey(id))
                {
                    return;
                }

                lock (_cacheLock)
                {
                    var linkList = _entityCache[id];
                    linkList.Remove(weak);
                    // The key is dropped once its last reference is removed, so no empty lists are
                    // left behind.
                    if (linkList.Count == 0)
                    {
                        _entityCache.Remove(id);
                    }
                }
            });
        }
    }
}
