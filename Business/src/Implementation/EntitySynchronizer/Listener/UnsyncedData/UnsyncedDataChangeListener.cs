/*
 * Turns each create, update or delete of a TEntity into a bare signal on a Reactive observer.
 * Subscribers learn that data changed, but not which entity changed or how.
 */
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using System;
using System.Reactive;

namespace Business.Implementation.EntitySynchronizer.Listener.UnsyncedData
{
    internal class UnsyncedDataChangeListener<TEntity> : IEntityCreatedListener<TEntity>, IEntityUpdatedListener<TEntity>,
        IEntityDeletedListener<TEntity> where TEntity : IEntity
    {
        private readonly IObserver<Unit> _dataChangeObserver;

        public UnsyncedDataChangeListener(IObserver<Unit> dataChangeObserver)
        {
            dataChangeObserver.AssertNotNull(nameof(dataChangeObserver));
            _dataChangeObserver = dataChangeObserver;
        }

        /// <summary>
        /// The entity argument is ignored, and all three events push the same Unit.Default value,
        /// so a consumer cannot tell the events apart.
        /// </summary>
        public void EntityCreated(TEntity entity) => _dataChangeObserver.OnNext(Unit.Default);
        public void EntityUpdated(TEntity entity) => _dataChangeObserver.OnNext(Unit.Default);
        public void EntityDeleted(TEntity entity) => _dataChangeObserver.OnNext(Unit.Default);
    }
}
