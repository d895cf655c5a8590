/*
 * Exposes newly created entities of type TEntity as an observable stream.
 */
using System;
using Business.Contract.Model;

namespace Business.Daemon.Automation.EntityCreationObserver
{
    internal interface IEntityCreationObserver<TEntity>
        where TEntity : IEntity
    {
        IObservable<TEntity> CreatedEntityObservable { get; }
    }
}
