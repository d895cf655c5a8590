/*
 * Converts Realm data objects into business entities and keeps one cache for each conversion
 * context, keyed first by the context's Id and then by the object's id from GetId. Convert takes a
 * shared lock and creates a context's cache on first use, registering a dispose callback that
 * removes and clears that cache. It then either returns the cached entry or calls the subclass's
 * DoConversion. DoConversion receives a two-stage factory: passing it the entity stores the entity
 * in the cache, and passing it a callback attaches the task that later completes resolution.
 */
using Business.Contract.Exceptions;
using Business.Contract.Exceptions.ModelConversion;
using Business.Contract.Model;
using Common.Extension;
using EntitySynchronizer.Contract.Synchronizer;
using JetBrains.Annotations;
using Realms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Model.EntityConverter
{
    internal abstract class AbstractManagedEntityConverter<TData, TBusiness> : IEntityConverter<TData, TBusiness> where TData : class, IRealmObjectBase
                                                                                                          where TBusiness : class, IEntity
    {
        /// <summary>
        /// Taken by Convert and by the dispose callback, so removing a context's cache cannot
        /// interleave with a Convert call that is reading or filling it.
        /// </summary>
        private readonly object _cacheLock;
        /// <summary>
        /// The outer key is the conversion context Id and the inner key is the data id from GetId;
        /// a context's entries stay until that context is disposed.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, IUnresolvedEntity<TBusiness>>> _convertedEntityCachePerConversionContext;
        private readonly IEntitySynchronizer<TBusiness> _entitySynchronizer;

        protected EntitySynchronizer.Contract.Synchronizer.IEntitySynchronizer<TBusiness> Synchronizer { get => _entitySynchronizer; }

        protected AbstractManagedEntityConverter(IEntitySynchronizer<TBusiness> entitySynchronizer)
        {
            entitySynchronizer.AssertNotNull(nameof(entitySynchronizer));
            _convertedEntityCachePerConversionContext = new ConcurrentDictionary<string, IDictionary<string, IUnresolvedEntity<TBusiness>>>();
            _cacheLock = new object();
            _entitySynchronizer = entitySynchronizer;
        }

        public IUnresolvedEntity<TBusiness> Convert(TData data, IConversionContext conversionContext)
        {
            data.AssertNotNull(nameof(data));
            IUnresolvedEntity<TBusiness> cachedEntity = null;
            lock (_cacheLock)
            {
                if (!_convertedEntityCachePerConversionContext.TryGetValue(ConversionContextToId(conversionContext), out var cache))
                {
                    cache = new ConcurrentDictionary<string, IUnresolvedEntity<TBusiness>>();
                    _convertedEntityCachePerConversionContext[ConversionContextToId(conversionContext)] = cache;
                    // Registered once per context, when its cache is created; on dispose it takes
                    // the same lock, drops the context's entry and clears its dictionary, so a
                    // later context starts empty.
                    conversionContext.DoWhenDisposed(context =>
                    {
                        var contextId = ConversionContextToId(conversionContext);
                        lock (_cacheLock)
                        {
                            if(_convertedEntityCachePerConversionContext.TryGetValue(contextId, out var entityConvertedInContext))
                            {
                                _convertedEntityCachePerConversionContext.Remove(contextId);
                                entityConvertedInContext.Clear();
                            }
                        }
                    });
                }

                var id = GetId(data);
                // Example: two Convert calls under context A for data id "u1": the first misses
                // and runs DoConversion, and the second returns the entry the factory stored. A C#
                // lock is re-entrant on one thread, so a nested Convert for "u1" made during
                // DoConversion, after the factory received the entity, also gets that entry and
                // reuses the same instance.
                if (!cache.TryGetValue(id, out cachedEntity))
                {
                    cache.Remove(id);
                    try
                    {
                        cachedEntity = DoConversion(data, conversionContext, UnresolvedEntityFactory(cache, id));
                        return cachedEntity;
                    }
                    catch (Exception e)
                    {
                        // Any failure in the subclass, including EntityNotFoundException from
                        // CheckMissingEntity, surfaces wrapped with the data type and id.
                        throw new EntityConversionException($"Unable to convert {typeof(TData)} {id} to business entity.", e);
                    }
                }
            }

            return cachedEntity;
        }

        protected abstract string GetId(TData data);

        protected void CheckMissingEntity<T>([CanBeNull] T value, string id)
        {
            if (value == null)
            {
                throw new EntityNotFoundException(typeof(T), id);
            }
        }

        /// <summary>
        /// The first factory call is what puts the entity into the cache, so an implementation that
        /// skips it gets no caching; the second call attaches the resolve callback and returns the
        /// entry.
        /// </summary>
        protected abstract IUnresolvedEntity<TBusiness> DoConversion(TData data, IConversionContext conversionContext, Func<TBusiness, Func<Func<Task>, IUnresolvedEntity<TBusiness>>> unresolvedEntityFactory);

        /// <summary>
        /// The entry's ResolvingTaskFactory awaits the callback and then yields the same entity, so
        /// resolving never replaces the object that was cached.
        /// </summary>
        private Func<TBusiness, Func<Func<Task>, UnresolvedEntity<TBusiness>>> UnresolvedEntityFactory(IDictionary<string, IUnresolvedEntity<TBusiness>> cache, string id)
        {
            return entity =>
            {
                var unresolvedEntity = new UnresolvedEntity<TBusiness>()
                {
                    Entity = entity,
                };
                cache[id] = unresolvedEntity;
                return task =>
                {
                    unresolvedEntity.ResolvingTaskFactory = async () =>
                    {
                        await task();
                        return entity;
                    };
                    return unresolvedEntity;
                };
            };
        }

        private string ConversionContextToId(IConversionContext context)
        {
            return context.Id;
        }
    }
}
