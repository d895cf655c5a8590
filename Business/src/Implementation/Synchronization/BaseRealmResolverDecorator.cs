/*
 * Shared base for resolver decorators: it holds the wrapped resolver, forwards AddToLocalCache and
 * Dispose to it unchanged, and leaves only Resolve for subclasses. This lets decorators be
 * stacked, each wrapping the previous one.
 */
using Data.RealmDatabase.Model;
using Realms;
using System;

namespace Business.Implementation.Synchronization
{
    internal abstract class BaseRealmResolverDecorator<TRealmEntity> : IRealmResolver<TRealmEntity>
        where TRealmEntity : class, IRealmObjectBase, IRealmEntity
    {
        private readonly IRealmResolver<TRealmEntity> _realmResolver;
        protected BaseRealmResolverDecorator(IRealmResolver<TRealmEntity> realmResolver)
        {
            _realmResolver = realmResolver;
        }

        protected IRealmResolver<TRealmEntity> RealmResolver { get { return _realmResolver; } }

        /// <summary>
        /// Disposes the inner resolver only when it implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            (_realmResolver as IDisposable)?.Dispose();
        }

        public abstract TRealmEntity Resolve(string id);
        public void AddToLocalCache(string id, TRealmEntity entity)
        {
            _realmResolver.AddToLocalCache(id, entity);
        }
    }
}
