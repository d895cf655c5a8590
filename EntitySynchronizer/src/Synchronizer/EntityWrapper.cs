/*
 * Pairs an id that is known up front with an entity that is built only when Entity is first read.
 * The Lazy<T> keeps the result, so later reads get the same value.
 */
using EntitySynchronizer.Contract.Entity;
using System;

namespace EntitySynchronizer.Synchronizer
{
    public class EntityWrapper<T> where T : IEntity
    {
        private readonly Lazy<T> _lazyEntity;
        private readonly string _id;

        public EntityWrapper(string id, Lazy<T> lazyEntity)
        {
            _id = id ?? throw new ArgumentNullException(nameof(id));
            _lazyEntity = lazyEntity ?? throw new ArgumentNullException(nameof(lazyEntity));
        }

        public string Id
        {
            get => _id;
        }

        public T Entity
        {
            get => _lazyEntity.Value;
        }
    }
}
